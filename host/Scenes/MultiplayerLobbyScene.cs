// Scene data of the multiplayer lobby (MultiplayerLobbyScene, LAN and Online): the title banner with
// Back and Next, the top bar with the lobby name, Refresh and the Photon region picker, the room list
// ("Finding") with Create / Join / Quick Game, the create-room form ("Creating": name, password, score
// and stadium) and the password popup; MultiplayerLobbyView, MultiplayerLobbyManager and the score and
// stadium pickers on "MultiplayerLobby", MultiplayerLobbyController beside it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the lobby scene and the room-row prefab that the lobby manager loads.
    /// </summary>
    public static class MultiplayerLobbyScene
    {
        /// <summary>
        /// View, manager and both pickers share the one "MultiplayerLobby" object. The controller
        /// is a separate object.
        /// </summary>
        [Scene("MultiplayerLobbyScene")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            UIController ui = Host.Build.Object("UIController").AddComponent<UIController>();

            GameObject lobby = Host.Build.Object("MultiplayerLobby");
            MultiplayerLobbyView view = lobby.AddComponent<MultiplayerLobbyView>();
            MultiplayerLobbyManager manager = lobby.AddComponent<MultiplayerLobbyManager>();
            lobby.AddComponent<ScoreSelectionController>();
            lobby.AddComponent<StadiumSelectionController>();
            // The controller's lobbyView field receives the manager, not the view.
            Host.Build.Object("MultiplayerLobbyController").AddComponent<MultiplayerLobbyController>().lobbyView = manager;
            // The row prefab is loaded by the same path constant that RoomRow is registered under.
            // If nothing is stored at that path, Resources.Load returns null.
            manager.roomListPrefab = Resources.Load<GameObject>(RoomRowPath);

            Transform canvas = Host.Build.Canvas("Lobby").transform;
            Transform banner = Host.Build.Ui("TitleBanner", canvas).transform;
            // Rect casts each built component's transform to RectTransform.
            view.textTitle = Rect(Host.Build.Text("TxtTitle", banner));
            view.backBtn = Rect(Host.Build.Button("BtnBack", banner));
            Host.Build.Text("TxtBack", view.backBtn);
            view.nextBtn = Rect(Host.Build.Button("BtnNext", banner));
            Host.Build.Text("TxtNext", view.nextBtn);

            Transform top = Host.Build.Ui("TopBar", canvas).transform;
            view.topBarText = Rect(Host.Build.Text("TxtLobby", top));
            // LobbyButton codes in this scene: 999 refresh, 3 region picker, 1 create, 102 join
            // and 103 quick game.
            view.refreshBtn = Host.Build.Button("RefreshBtn", top, () => view.LobbyButton(999)).gameObject;
            Host.Build.Text("Text", view.refreshBtn.transform);
            view.server = Rect(Host.Build.Button("Server", top, () => view.LobbyButton(3)));
            view.serverText = Host.Build.Text("TxtServer", view.server);
            view.serverDropDownBox = (RectTransform)Host.Build.Ui("DropDownBox", view.server).transform;
            // The region buttons are built inside the drop-down box and send 1 to 4 to SetServer:
            // US 1, EU 2, Asia 3, Japan 4.
            string[] regions = { "US", "EU", "Asia", "Japan" };
            for (int i = 0; i < regions.Length; i++)
            {
                // A copy per iteration keeps each region number. The loop variable is shared by
                // all the lambdas.
                int region = i + 1;
                Host.Build.Text("Text", Host.Build.Button(regions[i], view.serverDropDownBox, () => view.SetServer(region)).transform);
            }

            Transform finding = Host.Build.Ui("MiddleBarFinding", canvas).transform;
            view.roomListTitle = (RectTransform)Host.Build.Ui("RoomListTile", finding).transform;
            // These header columns use the same names and order as the text columns of each room
            // row in RoomRow.
            foreach (string column in new[] { "Room", "Name", "MatchType", "Host" }) Host.Build.Text(column, view.roomListTitle);
            view.roomListScrollView = (RectTransform)Host.Build.Ui("RoomList", finding).transform;
            Transform bar = Host.Build.Ui("BtmBar", finding).transform;
            Host.Build.Text("Text", Host.Build.Button("Create Game", bar, () => view.LobbyButton(1)).transform);
            Host.Build.Text("Text", Host.Build.Button("Join Game", bar, () => view.LobbyButton(102)).transform);
            view.quickGameBtn = Rect(Host.Build.Button("Quick Game", bar, () => view.LobbyButton(103)));
            Host.Build.Text("Text", view.quickGameBtn);

            Transform creating = Host.Build.Ui("MiddleBarCreating", canvas).transform;
            foreach (string label in new[] { "RoomName(name)", "Password(name)", "RoomNameDetail", "PasswordDetail" }) Host.Build.Text(label, creating);
            // Both form inputs are InputFields added to plain UI objects.
            view.roomNameInput = Host.Build.Ui("RoomNameInput", creating).AddComponent<InputField>();
            view.passwordInput = Host.Build.Ui("PasswordInput", creating).AddComponent<InputField>();
            Transform stadium = Host.Build.Ui("SelectStadium", creating).transform;
            Host.Build.Text("TxtScoreTitle", stadium);
            view.points = Host.Build.Text("TxtPoints", stadium);
            // Tapping the score area, the picture or the stadium area each goes through a
            // PointerClickHandler. The picture's handler is not stored on the view.
            view.touchAreaScore = Host.Build.Ui("TouchAreaScore", stadium).AddComponent<PointerClickHandler>();
            view.stadiumPicture = Host.Build.Ui("StadiumPicture", stadium);
            view.stadiumPicture.AddComponent<PointerClickHandler>();
            Host.Build.Ui("HoriGroup", view.stadiumPicture.transform);
            view.touchAreaStadium = Host.Build.Ui("TouchAreaStadium", stadium).AddComponent<PointerClickHandler>();
            view.countryName = Host.Build.Text("TxtCountry", stadium);
            view.stadiumName = Host.Build.Text("TxtStadium", stadium);

            view.popUpBox = Host.Build.Ui("PopUpBox", canvas);
            view.popUpPassword = Host.Build.Ui("PopUpPassword", view.popUpBox.transform);
            view.popUpPasswordInput = Host.Build.Ui("PasswordInput", view.popUpPassword.transform).AddComponent<InputField>();
            // The third argument gives the initial text. The Animation component is added to the
            // object, not to the Text.
            view.popUpPasswordInvalidPassword = Host.Build.Text("TxtInvalidPassword", view.popUpPassword.transform, "Invalid password").gameObject;
            view.popUpPasswordInvalidPassword.AddComponent<Animation>();
            // OK sends 1 and Cancel sends 2 to PopUpBoxBtn on the manager.
            Host.Build.Text("Text", Host.Build.Button("BtnOk", view.popUpPassword.transform, () => manager.PopUpBoxBtn(1)).transform, "OK");
            Host.Build.Text("Text", Host.Build.Button("BtnCancel", view.popUpPassword.transform, () => manager.PopUpBoxBtn(2)).transform, "Cancel");

            // Unlike MainMenu's Panel, this Panel adds the UISystem at registration, so each
            // transform here gets a new one. The drop-down and popup pop; the score and stadium
            // texts fade.
            Panel(ui, "Finding", finding, TransitionType.SLIDE);
            Panel(ui, "Creating", creating, TransitionType.SLIDE);
            Panel(ui, "DropDownBox", view.serverDropDownBox, TransitionType.POP);
            Panel(ui, "PopUpPassword", view.popUpPassword.transform, TransitionType.POP);
            Panel(ui, "ScoreTextFade", view.points.transform, TransitionType.FADE);
            Panel(ui, "StadiumTextFade", view.stadiumName.transform, TransitionType.FADE);
        }

        /// <summary>
        /// Throws InvalidCastException if the component's transform is not a RectTransform.
        /// </summary>
        private static RectTransform Rect(Component c)
        {
            return (RectTransform)c.transform;
        }

        private static void Panel(UIController ui, string name, Transform panel, TransitionType type)
        {
            // easeOutQuad is used for every transition registered in this scene.
            ui.allUI.Add(new TempUISystem(name, panel.gameObject.AddComponent<UISystem>(), type, LeanTweenType.easeOutQuad));
        }

        /// <summary>
        /// One constant serves both the Resources.Load call and the Prefab attribute, so both use
        /// the same path.
        /// </summary>
        public const string RoomRowPath = "Prefabs/Ui/Multiplayer/MyRoomList";

        // One row of the room list: number, name, score, host, the lock of a room with a password and the
        // selection mark; a click selects it.
        [Prefab(RoomRowPath)]
        public static GameObject RoomRow()
        {
            // Passing null as the parent leaves the row at the root, as the prefab object itself.
            GameObject row = Host.Build.Image("MyRoomList", null).gameObject;
            MultiplayerMyRoom room = row.AddComponent<MultiplayerMyRoom>();
            row.AddComponent<MultiplayerRoomInfo>();
            row.AddComponent<Button>().onClick.AddListener(room.OnSelected);
            Host.Build.Image("Selected", row.transform);
            // roomInfos keeps the order Room, Name, MatchType, Host, Lock, so indices 0 to 4
            // follow that order. The "Selected" image is not in the array.
            List<GameObject> infos = new List<GameObject>();
            foreach (string column in new[] { "Room", "Name", "MatchType", "Host" }) infos.Add(Host.Build.Text(column, row.transform).gameObject);
            infos.Add(Host.Build.Image("Lock", row.transform).gameObject);
            room.roomInfos = infos.ToArray();
            return row;
        }
    }
}
