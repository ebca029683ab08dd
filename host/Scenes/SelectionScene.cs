// Scene data of the exhibition selection screen (SelectionScene): the player's and the opponent's
// character panels with their stat boxes, the stadium and score panel, the three choice grids and the
// panels' transitions; SelectionView and SelectionController on the screen's root; the JS+ shop (the step
// before the match). The view's texts, buttons and avatars are its placeholders (children of "Selection"
// named after its fields).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class SelectionScene
    {
        [Scene("SelectionScene")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            UIController ui = Host.Build.Object("UIController").AddComponent<UIController>();

            GameObject root = Host.Build.Canvas("Selection");
            SelectionView view = root.AddComponent<SelectionView>();
            UISystem player = Panel("SelectCharacter1", root.transform, out view.player1SlideArea, out view.p1Tap, true);
            UISystem opponent = Panel("SelectCharacter2", root.transform, out view.player2SlideArea, out view.p2Tap, true);
            UISystem stadium = Panel("SelectStadium", root.transform, out view.stadiumSlideArea, out view.stadiumTap, false);
            Host.Build.Text("TxtScoreTitle", stadium.transform);
            view.scoreSlideArea = Host.Build.Ui("ScoreSlideArea", stadium.transform).AddComponent<PointerClickHandler>();
            UISystem playerGrid = Grid("PlayerSelection", root.transform, out view.playerSelectionUI);
            UISystem opponentGrid = Grid("OpponentSelection", root.transform, out view.opponentSelectionUI);
            UISystem stadiumGrid = Grid("StadiumSelection", root.transform, out view.stadiumSelectionUI);
            root.AddComponent<SelectionController>();
            Host.Prefabs.JSPlusShop.Add(root.transform, ui);

            foreach (string name in new[] { "SelectionIn", "SelectionOut", "SelectionAllIn", "SelectionAllOut" })
            {
                ui.allUI.Add(new TempUISystem(name, new List<UISystem> { player, opponent, stadium }, TransitionType.SLIDE, LeanTweenType.easeOutQuad));
            }
            UISystem[] one = { player, player, opponent, opponent, playerGrid, playerGrid, opponentGrid, opponentGrid, stadiumGrid, stadiumGrid };
            string[] names = { "Character1In", "Character1Out", "Character2In", "Character2Out", "Character1BigIn", "Character1BigOut",
                "Character2BigIn", "Character2BigOut", "StadiumBigIn", "StadiumBigOut" };
            for (int i = 0; i < one.Length; i++) ui.allUI.Add(new TempUISystem(names[i], one[i], TransitionType.SLIDE, LeanTweenType.easeOutQuad));
        }

        // A panel with its title, "tap to select" mark and slide area (a "HoriGroup" of boxes); a
        // character panel also has the stat box.
        private static UISystem Panel(string name, Transform parent, out PointerClickHandler slideArea, out GameObject tap, bool stats)
        {
            GameObject panel = Host.Build.Ui(name, parent);
            Host.Build.Text("TxtTitle", panel.transform);
            tap = Host.Build.Image("ImgTap", panel.transform).gameObject;
            Host.Build.Text("TxtTap", tap.transform);
            slideArea = Host.Build.Ui("SlideArea", panel.transform).AddComponent<PointerClickHandler>();
            Host.Build.Ui("HoriGroup", slideArea.transform);
            if (stats)
            {
                Transform box = Host.Build.Ui("StatBox", panel.transform).transform;
                foreach (string stat in new[] { "Offense", "Defense", "Accuracy" })
                {
                    Host.Build.Image("Img" + stat, box);
                    Host.Build.Text("Txt" + stat, box);
                    Host.Build.Text("Txt" + stat + "Value", box);
                }
            }
            return panel.AddComponent<UISystem>();
        }

        // A choice grid: the panel that a tap on a slide area opens, holding its boxes in "Grid".
        private static UISystem Grid(string name, Transform parent, out GameObject panel)
        {
            panel = Host.Build.Ui(name, parent);
            Host.Build.Ui("Grid", panel.transform);
            return panel.AddComponent<UISystem>();
        }
    }
}
