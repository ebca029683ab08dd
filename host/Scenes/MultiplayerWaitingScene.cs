// Scene data of the multiplayer waiting room (MultiplayerWaitingScene): the title banner with Back,
// Ready / Start and the waiting text, both players' panels (picture, name, win/lose, stat box, "ready"
// mark), the match panel (score and stadium), the avatar booths PlayerAvatar1/2 with their models;
// MultiplayerWaitingView and MultiplayerWaitingManager on "MultiplayerWaiting",
// MultiplayerWaitingRoomController (the RPC target) beside it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the waiting room: two avatar booths, the canvas with view and manager, and the RPC
    /// controller that reaches the manager.
    /// </summary>
    public static class MultiplayerWaitingScene
    {
        [Scene("MultiplayerWaitingScene")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            UIController ui = Host.Build.Object("UIController").AddComponent<UIController>();
            // Each booth gets a PlayerAvatarController. An "AvatarModel" child is passed to
            // Prefabs.Match.CustomBody, and what that call returns becomes avatarModel.
            foreach (string booth in new[] { "PlayerAvatar1", "PlayerAvatar2" })
            {
                GameObject avatar = Host.Build.Object(booth);
                avatar.AddComponent<PlayerAvatarController>().avatarModel = Prefabs.Match.CustomBody(Host.Build.Object("AvatarModel", avatar.transform));
            }

            GameObject root = Host.Build.Canvas("MultiplayerWaiting");
            MultiplayerWaitingView view = root.AddComponent<MultiplayerWaitingView>();
            MultiplayerWaitingManager manager = root.AddComponent<MultiplayerWaitingManager>();
            // The controller is a separate root object and reaches the scene only through its
            // waitingManager field.
            Host.Build.Object("WaitingRoomController").AddComponent<MultiplayerWaitingRoomController>().waitingManager = manager;

            Transform banner = Host.Build.Ui("TitleBanner", root.transform).transform;
            view.waitingRoomTitle = Host.Build.Text("TxtTitle", banner);
            // Back sends 1 and Next sends 2 to OnButtonClicked.
            view.backButton = Host.Build.Button("BtnBack", banner, () => manager.OnButtonClicked(1));
            view.nextButton = Host.Build.Button("BtnNext", banner, () => manager.OnButtonClicked(2));
            // These texts are children of the banner, not of the buttons.
            foreach (string text in new[] { "TxtBack", "TxtNext", "TxtWaiting" }) Host.Build.Text(text, banner);

            // The out arguments write the name and win/lose texts straight into the view's fields.
            UISystem p1 = Player("SelectCharacter1", root.transform, out view.p1Name, out view.p1WinLose);
            UISystem p2 = Player("SelectCharacter2", root.transform, out view.p2Name, out view.p2WinLose);
            GameObject stadium = Host.Build.Ui("SelectStadium", root.transform);
            Host.Build.Text("TxtScoreTitle", stadium.transform);
            view.score = Host.Build.Text("TxtScore", stadium.transform);
            view.stadiumCountry = Host.Build.Text("TxtCountry", stadium.transform);
            view.stadiumName = Host.Build.Text("TxtStadium", stadium.transform);
            // The match panel's UISystem is added only when it joins the panel list below.
            view.stadiumSprite = Host.Build.Image("ImgStadium", stadium.transform);

            // The title banner gets its own UISystem here and slides alone as "Title".
            ui.allUI.Add(new TempUISystem("Title", banner.gameObject.AddComponent<UISystem>(), TransitionType.SLIDE, LeanTweenType.easeOutQuad));
            // SelectionIn and SelectionOut share this one list. They move both player panels and
            // the match panel together, and a change to the list affects both entries.
            List<UISystem> panels = new List<UISystem> { p1, p2, stadium.AddComponent<UISystem>() };
            ui.allUI.Add(new TempUISystem("SelectionIn", panels, TransitionType.SLIDE, LeanTweenType.easeOutQuad));
            ui.allUI.Add(new TempUISystem("SelectionOut", panels, TransitionType.SLIDE, LeanTweenType.easeOutQuad));
        }

        // A player's panel: title, picture, name, win/lose, the stat box and the "ready" mark.
        private static UISystem Player(string name, Transform parent, out Text playerName, out Text winLose)
        {
            // The panel is the returned UISystem's object. Only the name and win/lose texts go
            // back to the caller.
            GameObject panel = Host.Build.Ui(name, parent);
            Host.Build.Text("TxtTitle", panel.transform);
            Host.Build.Image("Image", panel.transform);
            playerName = Host.Build.Text("TxtName", panel.transform);
            winLose = Host.Build.Text("TxtWinLose", panel.transform);
            Transform box = Host.Build.Ui("StatBox", panel.transform).transform;
            // Each stat gets an icon ("Img"), a label ("Txt") and a value text ("Txt…Value") in
            // the stat box.
            foreach (string stat in new[] { "Offense", "Defense", "Accuracy" })
            {
                Host.Build.Image("Img" + stat, box);
                Host.Build.Text("Txt" + stat, box);
                Host.Build.Text("Txt" + stat + "Value", box);
            }
            // The "ready" mark is an ImgTap image that carries its TxtTap text.
            Host.Build.Text("TxtTap", Host.Build.Image("ImgTap", panel.transform).transform);
            return panel.AddComponent<UISystem>();
        }
    }
}
