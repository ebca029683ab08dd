// Scene data of the main menu: the UI camera, the UI sounds, the music player, and the menu itself:
// the start page, the swiped Home / Play / Setting pages with the tab bar and its glow, the
// exhibition and multiplayer sub-menus, the settings screen, and the UI controller's panels.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    // The menu's parts are built by the methods of this partial class, one file per part (MainMenu.<Part>.cs).
    public static partial class MainMenu
    {
        /// <summary>
        /// The order is: camera, UI sounds, music overlay, then the menu, the PlayerTags button and
        /// the shop. Each of the last three builds its own canvas.
        /// </summary>
        [Scene("MainMenu")]
        public static void Build()
        {
            Host.Build.UiCamera();
            Host.Build.Object("UIAudio").AddComponent<UIAudio>();
            MusicPlayer();
            Menu();
            PlayerTags();
            Shop();
        }

        // The "now playing" overlay; MusicPlayerManager keeps it across scenes.
        public static void MusicPlayer()
        {
            // MusicPlayerMain parents the manager, the controller, a separate camera and the
            // overlay canvas.
            GameObject main = Host.Build.Object("MusicPlayerMain");
            Host.Build.Object("MusicPlayerManager", main.transform).AddComponent<MusicPlayerManager>();
            Host.Build.Object("MusicPlayerController", main.transform).AddComponent<MusicPlayerController>();
            Host.Build.Object("MusicPlayerCamera", main.transform).AddComponent<Camera>();
            GameObject ui = Host.Build.Canvas("MusicPlayerUI");
            // Passing false keeps the canvas's local position, rotation and scale as they were.
            // Unity does not adjust them to preserve its world placement under the new parent.
            ui.transform.SetParent(main.transform, false);
            GameObject player = Host.Build.Ui("MusicPlayer", ui.transform);
            Host.Build.Text("SongName", player.transform);
            Host.Build.Text("SingerName", player.transform);
            Host.Build.Image("DiskIcon", player.transform);
            Host.Build.Image("JumpSmashIcon", player.transform);
        }

        /// <summary>
        /// Makes a UI object at (x, y), sizes it width × 720 and gives it a UISystem. Ui() later
        /// reads that UISystem with GetComponent, so only panels made here can be registered there.
        /// </summary>
        private static GameObject Panel(string name, Transform parent, float x, float y, float width = 1280f)
        {
            GameObject go = Host.Build.Ui(name, parent);
            go.transform.localPosition = new Vector3(x, y, 0f);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, 720f);
            go.AddComponent<UISystem>();
            return go;
        }

        /// <summary>
        /// Puts the button at x on its row, with y fixed at 0. When text is not null, it adds a
        /// child text with that name. BtnBack passes null and gets no child text.
        /// </summary>
        private static Button Button(string name, Transform parent, string text, UnityAction onClick, float x = 0f)
        {
            Button button = Host.Build.Button(name, parent, onClick);
            button.transform.localPosition = new Vector3(x, 0f, 0f);
            if (text != null) Host.Build.Text(text, button.transform);
            return button;
        }

        /// <summary>
        /// Adds one TempUISystem per name, and all of them share the panel's one UISystem. For
        /// example, "HomeMenuIn" and "HomeMenuOut" both move the HomeMenu panel. A panel without a
        /// UISystem would pass null here.
        /// </summary>
        private static void Ui(UIController ui, GameObject panel, TransitionType transition, params string[] names)
        {
            foreach (string name in names)
            {
                ui.allUI.Add(new TempUISystem(name, panel.GetComponent<UISystem>(), transition, LeanTweenType.easeOutQuad));
            }
        }

        // A sub-menu (ExhibitionSelection, Multiplayer): title banner with back, two big choices.
        private static GameObject SubMenu(string name, Transform parent, MainMenuManager manager, string right, string left, int rightSub, int leftSub)
        {
            // The sub-menu and its banner are both Panels, so each has a UISystem and can be
            // registered on its own. The banner sits at y 300, the right choice at x 300 and the
            // left at x -300.
            GameObject sub = Panel(name, parent, 0f, 0f);
            GameObject banner = Panel("TitleBanner", sub.transform, 0f, 300f);
            Host.Build.Text("TxtTitle", banner.transform);
            Host.Build.Text("TxtBack", banner.transform);
            // Back returns to the play menu through the PLAYMENU value of MainMenuPlaySub.
            Button("BtnBack", banner.transform, null, () => manager.OnButtonPlaySubClicked((int)MainMenuManager.MainMenuPlaySub.PLAYMENU));
            // Each big choice gets its label text from Button and then a second child, TxtChoose,
            // under the same button.
            Host.Build.Text("TxtChoose", Button("BtnBigRight", sub.transform, right, () => manager.OnButtonPlaySubClicked(rightSub), 300f).transform);
            Host.Build.Text("TxtChoose", Button("BtnBigLeft", sub.transform, left, () => manager.OnButtonPlaySubClicked(leftSub), -300f).transform);
            return sub;
        }

        /// <summary>
        /// Builds the main-menu canvas: the swiped pages, the tab bar, both sub-menus and the start
        /// page. The UIController sits on its own object outside the canvas.
        /// </summary>
        public static void Menu()
        {
            GameObject canvas = Host.Build.Canvas("MainMenuCanvas");
            UIController ui = Host.Build.Object("UIController").AddComponent<UIController>();
            GameObject holder = Host.Build.Ui("MainMenuManager", canvas.transform);
            MainMenuView view = holder.AddComponent<MainMenuView>();
            MainMenuManager manager = holder.AddComponent<MainMenuManager>();

            // The pages side by side in a scroll area; letting go after a swipe snaps to a page.
            GameObject scroll = Host.Build.Ui("MainMenuScroll", canvas.transform);
            ((RectTransform)scroll.transform).sizeDelta = new Vector2(1280f, 720f);
            // The pages object is the ScrollRect's content. Each page is placed on it at x = 1280
            // × its index.
            GameObject pages = Host.Build.Ui("MainMenuPages", scroll.transform);
            ((RectTransform)pages.transform).sizeDelta = new Vector2(1280f, 720f);
            ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
            scrollRect.content = (RectTransform)pages.transform;
            // Only horizontal scrolling remains, so a swipe moves between the side-by-side pages.
            scrollRect.vertical = false;
            view.scrollRectHandler = scroll.AddComponent<PointerClickHandler>();
            EventTrigger.Entry endDrag = new EventTrigger.Entry { eventID = EventTriggerType.EndDrag };
            // When a drag ends, the EndDrag entry calls StartSnapping on the manager.
            endDrag.callback.AddListener(data => manager.StartSnapping());
            scroll.AddComponent<EventTrigger>().triggers.Add(endDrag);
            view.mainMenuScrollObject = pages;

            // Home, Play and Setting sit at x 0, 1280 and 2560 on the pages object.
            GameObject home = Panel("HomeMenu", pages.transform, 0f, 0f);
            string[] homeButtons = { "BtnTips", "BtnAchievement", "BtnExhibition", "BtnHowToPlay", "BtnGiffMe", "BtnCredits", "BtnMulti" };
            // Button i is placed at x = -480 + 160 * i, so the seven buttons run from -480 to 480.
            // The index i is sent to OnButtonHomeSubClicked.
            for (int i = 0; i < homeButtons.Length; i++)
            {
                int sub = i;
                Button button = Button(homeButtons[i], home.transform, "TxtTitle", () => manager.OnButtonHomeSubClicked(sub), -480f + 160f * i);
                // The index is compared with HomeMenuSub.GIFFME. The array order must therefore
                // match that enum, or btnGiffMe lands on another button.
                if (sub == (int)MainMenuManager.HomeMenuSub.GIFFME) view.btnGiffMe = button;
            }

            GameObject play = Panel("PlayMenu", pages.transform, 1280f, 0f);
            string[] playButtons = { "Exhibition", "Multiplayer", "Tournament", "LockerRoom", "HowToPlay" };
            for (int i = 0; i < playButtons.Length; i++)
            {
                int sub = i;
                // Buttons run from -400 to 400 in steps of 200, and each sends its index to
                // OnButtonPlaySubClicked. Values 100 to 103 are used by the sub-menus below.
                Button("Btn" + playButtons[i], play.transform, "Txt" + playButtons[i], () => manager.OnButtonPlaySubClicked(sub), -400f + 200f * i);
            }

            GameObject setting = Panel("SettingMenu", pages.transform, 2560f, 0f);
            SettingView settingView = setting.AddComponent<SettingView>();
            GameObject content = Host.Build.Ui("SettingContent", setting.transform);
            Host.Build.Text("TitleText", content.transform);
            Host.Build.Ui("SettingItems", Host.Build.Ui("SettingContainer", content.transform).transform);
            // RestoreInAppPurchase on the SettingView is the click handler.
            Button("BtnRestore", setting.transform, "Text", settingView.RestoreInAppPurchase);

            // The tab bar: three tabs over its width, the glow under the selected one.
            GameObject bar = Panel("MenuBar", canvas.transform, 0f, -300f, 1200f);
            // The tabs sit at x -400, 0 and 400 and send 0, 1 and 2 to OnButtonClicked.
            view.btnHome = Button("BtnHome", bar.transform, "TxtHome", () => manager.OnButtonClicked(0), -400f);
            view.btnPlay = Button("BtnPlay", bar.transform, "TxtPlay", () => manager.OnButtonClicked(1));
            view.btnSetting = Button("BtnSetting", bar.transform, "TxtSetting", () => manager.OnButtonClicked(2), 400f);
            view.mainMenubar = bar;
            view.glowingObject = Host.Build.Image("GlowingBar", bar.transform).gameObject;

            // Each right choice is the single game and each left choice the double. Exhibition
            // sends 100 and 101; Multiplayer sends 102 and 103.
            GameObject exhibition = SubMenu("ExhibitionSelection", canvas.transform, manager, "TxtSingle", "TxtDouble", 100, 101);
            GameObject multiplayer = SubMenu("Multiplayer", canvas.transform, manager, "TxtSingle", "TxtDouble", 102, 103);
            view.exhibitionMenu = exhibition;
            view.multiplayerMenu = multiplayer;
            // The view's mainMenu is the scroll area, not the canvas.
            view.mainMenu = scroll;

            GameObject start = Panel("StartPage", canvas.transform, 0f, 0f);
            StartPageView startPage = start.AddComponent<StartPageView>();
            startPage.btnStart = Host.Build.Button("BtnStart", start.transform);
            startPage.txtTapToStart = Host.Build.Text("TxtTapToStart", start.transform);

            // The start page fades; every other panel slides, all with easeOutQuad.
            Ui(ui, start, TransitionType.FADE, "StartPage");
            Ui(ui, bar, TransitionType.SLIDE, "MenuBarIn");
            Ui(ui, home, TransitionType.SLIDE, "HomeMenuIn", "HomeMenuOut");
            Ui(ui, play, TransitionType.SLIDE, "PlayMenuIn", "PlayMenuOut");
            Ui(ui, setting, TransitionType.SLIDE, "SettingMenuIn");
            // The banner is found by the name SubMenu gave it. Its own UISystem lets
            // "ExhibitionBar" slide separately from "ExhibitionSubIn"/"ExhibitionSubOut", which
            // move the whole sub-menu.
            Ui(ui, exhibition.transform.Find("TitleBanner").gameObject, TransitionType.SLIDE, "ExhibitionBar");
            Ui(ui, exhibition, TransitionType.SLIDE, "ExhibitionSubIn", "ExhibitionSubOut");
            Ui(ui, multiplayer.transform.Find("TitleBanner").gameObject, TransitionType.SLIDE, "MultiplayerBar");
            Ui(ui, multiplayer, TransitionType.SLIDE, "MultiplayerSubIn", "MultiplayerSubOut");

        }
    }
}
