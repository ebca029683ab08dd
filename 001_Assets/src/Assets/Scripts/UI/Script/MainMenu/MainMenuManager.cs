/*
 * Runs the main menu as a small state machine: a top-level page (start page, home, play, settings)
 * plus a sub-panel inside home or play, held in the enum fields below. Navigation runs in two
 * phases. The Update...UI methods record the new state and tell the view to hide what is showing.
 * The view's OnRepos events, wired in Awake to the Repos...UI methods, then show the new panel or,
 * for sub values 100-103, save the chosen mode to DataManager and load a game scene. Start
 * restores any state saved before such a load, and the click handlers drop input while
 * UIController reports running tweens.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using PlayerTags;

public class MainMenuManager : MonoBehaviour
{
    //References
    private MainMenuView                mainMenuView;
    private StartPageView               startPageView;
    private PremiumShopManager          shopManager;
    private UIController                uiController;

    //Menu States
    private MainMenuPlaySub             playSub;
    private MainMenuPlaySub             previousPlaySub;
    private HomeMenuSub                 homeSub;
    private HomeMenuSub                 previousHomeSub;
    private SnapToGrid                  snappingTool;

    //UI Vars
    private float                       mainMenuSnappingOffset;
    /// <summary>
    /// Offset of the glowing bar from the first menu-bar cell, computed once in Awake.
    /// </summary>
    private float                       menuBarSnappingOffset;

    /// <summary>
    /// Index of the selected top-level page. It is cast directly to MainMenuSub, so 0..2 line up
    /// with HOME, PLAY and SETTING.
    /// </summary>
    private int                         mainMenuGrid; 
    private int                         glowingGrid;
    /// <summary>
    /// Number of top-level pages. The menu bar is split into this many equal cells for the glowing
    /// bar.
    /// </summary>
    private readonly int                maxPages = 3;

    private Vector3                     mainMenuPos = new Vector3(0, -90, 0);
    private Vector3                     displayPos = new Vector3(0, -66, 0);
    private Vector3                     hidePos = new Vector3(4000, -66, 0);

    /// <summary>
    /// Text tints passed to HighlightText: the first for the selected menu entry, the second for
    /// the rest.
    /// </summary>
    private readonly Color32            onPressed = new Color32(0xFF, 0xD8, 0x3E, 0xFF);
    private readonly Color32            onIdle = new Color32(0xEF, 0xEF, 0xEF, 0xFF);

    /// <summary>
    /// Fallback page used when UpdateMainUI gets a negative value. Start sets it to HOME and
    /// nothing changes it afterwards.
    /// </summary>
    private MainMenuSub                 fixedMainMenuSub; //only for glowingbar
    private MainMenuSub                 mainMenuSub;
    private MainMenuSub                 previousMainMenuSub;
    private UIAudio                     uiAudio;

    /// <summary>
    /// Set the first time the top banner is shown. Later repos calls skip ActiveTopBanner(true)
    /// even after an Update...UI method has hidden the banner.
    /// </summary>
    private bool                        isBannerIn;
    /// <summary>
    /// Guards DailyAchievementController.Init so it runs at most once per instance of this
    /// component.
    /// </summary>
    private bool                        isInitAch;

    //Menu States
    public enum MainMenuSub
    {
        /// <summary>
        /// HOME, PLAY and SETTING are 0, 1 and 2, so they double as grid indices for the page
        /// scroll and the glowing bar.
        /// </summary>
        HOME,
        PLAY,
        SETTING,
        /// <summary>
        /// At -1 it lies outside the grid range, so a snapped grid index never maps to it.
        /// </summary>
        STARTPAGE = -1
    }

    public enum MainMenuPlaySub
    {
        /// <summary>
        /// Values 0..4 name the play panels that ActivePlaySub shows and hides.
        /// </summary>
        EXHIBITION,
        MULTIPLAYER,
        TOURNAMENT,
        LOCKERROOM,
        HOWTOPLAY,
        /// <summary>
        /// Means no panel is open. Choosing it hides the previous panel and brings back the menu
        /// bar.
        /// </summary>
        PLAYMENU = -1,
        /// <summary>
        /// 100-103 open no panel. RePosUI turns them into a saved game type and mode plus a scene
        /// load.
        /// </summary>
        SINGLE = 100, //Tempo fix, cos this part of play sub works in diff manner
        DOUBLE = 101,
        MULTIPLAYERLAN = 102,
        MULTIPLAYERONLINE = 103
    }

    public enum HomeMenuSub
    {
        /// <summary>
        /// These numbers overlap the play enum with different meanings (0 is TIP here, EXHIBITION
        /// there). The same int is read through whichever enum matches mainMenuSub.
        /// </summary>
        TIP,
        ACHIEVEMENT,
        EXHIBITION,
        HOWTOPLAY,
        GIFFME,
        CREDIT,
        MULTIPLAYER,
        HOMEMENU = -1,
        SINGLE = 100, //Tempo fix, cos this part of play sub works in diff manner
        DOUBLE = 101,
        MULTIPLAYERLAN = 102,
        MULTIPLAYERONLINE = 103
    }

    private void Awake()
    {
        // The lookups below go by exact GameObject name. If any of those objects is missing, Find
        // returns null and GetComponent throws here.
        snappingTool            = new SnapToGrid();
        uiController            = GameObject.Find("UIController").GetComponent<UIController>();
        mainMenuView            = transform.GetComponent<MainMenuView>();
        uiAudio                 = GameObject.Find("UIAudio").GetComponent<UIAudio>();
        shopManager             = GameObject.Find("PremiumShop").GetComponent<PremiumShopManager>();
        startPageView           = GameObject.Find("StartPage").GetComponent<StartPageView>();

        // Example: with the bar 900 wide, each cell is 300; if the glow sits at x 450, the offset
        // becomes 150.
        menuBarSnappingOffset   = mainMenuView.glowingObject.GetComponent<RectTransform>().transform.localPosition.x - (mainMenuView.mainMenubar.GetComponent<RectTransform>().rect.width / maxPages);
        mainMenuGrid            = 0;

        // Subscribed in Awake so the second-phase callbacks are in place before Start can trigger
        // a transition.
        mainMenuView.OnReposPlayUI              += RePosUI;
        mainMenuView.OnReposMainUI              += ReposMainUI;
        mainMenuView.OnReposHomeUI              += ReposHomeUI;
        mainMenuView.OnTransitionComplete       += OnUITransitionComplete;
    }

    // Use this for initialization
    void Start()
    {
        //Subscribe Required Events
        mainMenuView.OnPlaySubClicked           += UpdatePlayUI;
        // Every view button click also plays the click sound through UIAudio, which Awake must
        // already have found.
        mainMenuView.OnButtonClicked            += uiAudio.OnButtonClicked;

        playSub = MainMenuPlaySub.PLAYMENU;
        homeSub = HomeMenuSub.HOMEMENU;
        fixedMainMenuSub = MainMenuSub.HOME;

        // Shows the start page on the first menu load of the session; after that the menu opens on
        // HOME.
        if (!DataManager.Instance.IsApplicationLoaded)
            mainMenuSub = MainMenuSub.STARTPAGE;
        else
            mainMenuSub = MainMenuSub.HOME;

        // A state saved by a repos method before a scene load overrides the default. The one saved
        // sub value goes into both sub fields, and only the one matching mainMenuSub is used next.
        if (DataManager.Instance.GetIsStateAvailable())
        {
            mainMenuSub = (MainMenuSub)DataManager.Instance.GetMainState();
            playSub = (MainMenuPlaySub)DataManager.Instance.GetSubState();
            homeSub = (HomeMenuSub)DataManager.Instance.GetSubState();
        }
        else
        {
            if (!AudioManager.GetInstance().GetBGMIsPlaying())
            {
            }
        }

        // Replays the first phase for the restored state. Its repos event then shows the panel. A
        // restored SETTING page takes none of these branches.
        if (mainMenuSub == MainMenuSub.STARTPAGE)
            startPageView.InitStartPage();
        else if (mainMenuSub == MainMenuSub.PLAY)
            UpdatePlayUI((int)playSub);
        else if (mainMenuSub == MainMenuSub.HOME)
            UpdateHomeUI((int)homeSub);

        //[RESET STAMINA]
        PlayerDataManager.Instance.Stamina      = 0;
        PlayerDataManager.Instance.Supershot    = 0;
    }

    // Update is called once per frame
    void Update()
    {


        // Escape or the Android back key opens a confirm box. Yes closes the box and quits; No
        // only closes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM,
                                    LanguageManager.Instance.GetText("mes_mainmenu_1"),
                                    LanguageManager.Instance.GetText("yes"),
                                    LanguageManager.Instance.GetText("no"),
                                    (Action)(() =>
                                    {
                                        AlertMessageController.Instance.DestroyMessageBox(true);
                                        // Quit has no effect inside the Unity editor, only in a
                                        // built player.
                                        Application.Quit();
                                    }),
                                    (Action)(() =>
                                    {
                                        AlertMessageController.Instance.DestroyMessageBox(true);
                                    }));
        }
    }

    public void SetText()
    {
        
    }

    public void StartSnapping()
    {
        //First Update
        snappingTool.AssignValue (maxPages, mainMenuView.mainMenuScrollObject.GetComponent<RectTransform>().rect.width, (int)mainMenuSnappingOffset);
        snappingTool.StartSnapping ((int)mainMenuView.mainMenuScrollObject.GetComponent<RectTransform>().transform.localPosition.x, mainMenuView.mainMenuScrollObject);
        // The snapped page index becomes the current top-level page directly, with no state
        // transition through UpdateMainUI.
        mainMenuGrid = snappingTool.GetSelectedGrid ();
        mainMenuSub = (MainMenuSub)mainMenuGrid;

        //Second Update
        snappingTool.AssignValue (maxPages, mainMenuView.mainMenubar.GetComponent<RectTransform>().rect.width/maxPages, (int)menuBarSnappingOffset);
        // Moves the glowing bar from its last cell, glowingGrid, to the page just chosen, along x
        // over 1.0.
        snappingTool.StartSnapping (glowingGrid, mainMenuGrid, mainMenuView.glowingObject, 1.0f, "x");
        glowingGrid = snappingTool.GetSelectedGrid ();

        //Final Update
        mainMenuView.HighlightText ((MainMenuSub)glowingGrid, onPressed, onIdle);
    }

    //Callbacks
    public void OnButtonClicked(int _target)
    {
        // The click sound plays before the tween check, so a dropped click still makes a sound.
        // The sub-panel handlers check first.
        uiAudio.OnButtonClicked();
        if (uiController.CheckTotalTweening () > 0)
            return;

        // Clicks stay off until something turns them back on. In this class that happens only on
        // UpdateMainUI's same-page path and on UpdateHomeUI's overlay cases.
        mainMenuView.enableClick = false;
        OnHighlightGlowingBar (_target);
        UpdateMainUI (_target);
    }

    public void OnButtonPlaySubClicked(int _value)
    {
        if (uiController.CheckTotalTweening() > 0)
            return;

        uiAudio.OnButtonClicked();
        mainMenuView.enableClick = false;

        // Multiplayer, tournament and locker room all go to the locker room panel while no
        // LockerRoom scene is loaded. Example: TOURNAMENT (2) with a scene count of 0 calls
        // UpdatePlayUI(3).
        if ((MainMenuPlaySub)_value == MainMenuPlaySub.MULTIPLAYER
            || (MainMenuPlaySub)_value == MainMenuPlaySub.TOURNAMENT
            || (MainMenuPlaySub)_value == MainMenuPlaySub.LOCKERROOM)
        {
            if(SceneManager.GetInstance().GetSceneCount("LockerRoom") < 1)
            {
                UpdatePlayUI ((int)MainMenuPlaySub.LOCKERROOM);
            }
            else
            {
                UpdatePlayUI (_value);
            }
        }
        else
        {
            UpdatePlayUI (_value);
        }
    }

    public void OnButtonHomeSubClicked (int _value)
    {
        // Logs the tween count even when it is zero.
        Debug.Log(uiController.CheckTotalTweening ());
        if (uiController.CheckTotalTweening () > 0)
            return;

        uiAudio.OnButtonClicked();
        mainMenuView.enableClick = false;

        UpdateHomeUI (_value);
    }

    //Update Functions
    public void OnHighlightGlowingBar(int _target)
    {
        int target  = _target;
        int current = (int)MainMenuSub.HOME;

        // Same cell-width setup as the second pass of StartSnapping, so the glow snaps per
        // menu-bar cell.
        snappingTool.AssignValue (maxPages, mainMenuView.mainMenubar.GetComponent<RectTransform>().rect.width/maxPages, (int)menuBarSnappingOffset);
        snappingTool.StartSnapping (mainMenuGrid, target, mainMenuView.glowingObject, 1.0f, "x");
        // Stores one less than the tool's reported grid, while StartSnapping stores the reported
        // grid as is.
        glowingGrid = snappingTool.GetSelectedGrid () -1;
        // Updated after the snap, because StartSnapping above needs the old index as the starting
        // cell.
        mainMenuGrid = target;

        OnSnapMenuBar();
        // The highlight follows the requested target rather than the snapped grid.
        mainMenuView.HighlightText ((MainMenuSub)target, onPressed, onIdle);
    }

    public void OnSnapMenuBar()
    {
    }

    public void UpdateMainUI(int _value = -1)
    {
        // Captured before the same-page check, so it equals the current page when the call is
        // ignored.
        previousMainMenuSub = mainMenuSub;

        // Negative input falls back to fixedMainMenuSub. Example: UpdateMainUI() on HOME resolves
        // to 0, matches the current page and is ignored.
        if (_value < 0)
            _value = (int)fixedMainMenuSub;

        //Prevent user to access same menus
        if (_value == (int)previousMainMenuSub)
        {
            // No transition will follow, so clicks the caller disabled are restored here.
            mainMenuView.enableClick = true;
            UnityEngine.Debug.Log("MainMenuManager : Ignore UI update, same state detected ...");
            return;
        }

        // The new page is recorded first. Only the old page (or the start page) is hidden here,
        // and ReposMainUI later shows mainMenuSub.
        mainMenuSub = (MainMenuSub)_value;

        //Repositioning & Deactive UI Scene
        if(previousMainMenuSub != MainMenuSub.STARTPAGE)
            mainMenuView.ActiveMainMenu(false, (int)previousMainMenuSub);
        else
            startPageView.DisplayStartPage (false);

        uiAudio.OnUITransition();
    }

    public void ReposMainUI()
    {
        // Entering the menu from launch or from a joined game normalises the DataManager flags.
        // Each flag is written only if it differs.
        if (!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame)
        { 
            if(!DataManager.Instance.IsApplicationLoaded)
                DataManager.Instance.IsApplicationLoaded = true;
            
            if(DataManager.Instance.IsJoinedGame)
                DataManager.Instance.IsJoinedGame = false;

            if(!DataManager.Instance.IsMenuScene)
                DataManager.Instance.IsMenuScene = true;
        }

        // Shows whichever page UpdateMainUI recorded, using the start page's own view when that is
        // the target.
        if (mainMenuSub != MainMenuSub.STARTPAGE)
        {
            mainMenuView.ActiveMainMenu (true, (int)mainMenuSub);
        }
        else
            startPageView.DisplayStartPage (true);

        //Active Top Banner
        if(!isBannerIn)
        {
            // The banner is brought in once. After that isBannerIn keeps the later repos calls
            // from showing it again.
            mainMenuView.ActiveTopBanner (true);
            isBannerIn = true;
        }
    }

    /// <summary>
    /// Update PLAY SUB UI of MAINMENU
    /// </summary>
    /// <param name="_value">Play sub modes</param>
    /// 
    public void UpdatePlayUI(int _value)
    {
        // While the home page is current, sub values are routed to home handling. UpdateHomeUI
        // forwards back only on PLAY, so the two calls cannot loop.
        if(mainMenuSub == MainMenuSub.HOME)
        {
            UpdateHomeUI (_value);
            return;
        }

        // Kept so the PLAYMENU and scene cases know which panel to hide and which state to save.
        previousPlaySub = playSub;
        playSub = (MainMenuPlaySub)_value;

        // Panel choices hide the menu bar, and some also hide the banner. Going back or launching
        // a mode hides the previous panel instead.
        switch (playSub)
        {
            case MainMenuPlaySub.EXHIBITION:
            case MainMenuPlaySub.MULTIPLAYER:
                mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
                break;

            case MainMenuPlaySub.TOURNAMENT:
            case MainMenuPlaySub.LOCKERROOM:
            case MainMenuPlaySub.HOWTOPLAY:
                mainMenuView.ActiveTopBanner(false);
                mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
                break;

            case MainMenuPlaySub.PLAYMENU:
                mainMenuView.ActivePlaySub (false, (int)previousPlaySub);
                break;

            case MainMenuPlaySub.SINGLE:
            case MainMenuPlaySub.DOUBLE:
            case MainMenuPlaySub.MULTIPLAYERLAN:
            case MainMenuPlaySub.MULTIPLAYERONLINE:
                mainMenuView.ActiveTopBanner(false);
                mainMenuView.ActivePlaySub(false, (int)previousPlaySub);
                break;

            default:
                UnityEngine.Debug.Log("Invalid input value...");
                break;
        }

        // Plays the transition sound even for the default invalid-value case.
        uiAudio.OnUITransition();
    }

    /// <summary>
    /// Repositioning PLAY SUB UI of MAINMENU
    /// </summary>
    public void RePosUI()
    {
        //Resume Top Banner Background (if banned)
        if(!isBannerIn)
        {
            // Restores the banner only if this manager has never shown it.
            mainMenuView.ActiveTopBanner (true);
            isBannerIn = true;
        }

        //Join Game To Main Menu Regulator
        if (!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame)
        { 
            // Same DataManager normalisation as ReposMainUI, so the first repos after launch or a
            // joined game clears those flags.
            if(!DataManager.Instance.IsApplicationLoaded)
                DataManager.Instance.IsApplicationLoaded = true;
            
            if(DataManager.Instance.IsJoinedGame)
                DataManager.Instance.IsJoinedGame = false;

            if(!DataManager.Instance.IsMenuScene)
                DataManager.Instance.IsMenuScene = true;
        }

        // Runs after the hide started by UpdatePlayUI, using the playSub it stored.
        switch (playSub)
        {
            case MainMenuPlaySub.EXHIBITION:
            case MainMenuPlaySub.MULTIPLAYER:
            case MainMenuPlaySub.TOURNAMENT:
            case MainMenuPlaySub.LOCKERROOM:
            case MainMenuPlaySub.HOWTOPLAY:
                mainMenuView.ActivePlaySub (true, (int)playSub);
                break;

            // Back to the bar: the glow snaps to the current page before the bar is shown again.
            case MainMenuPlaySub.PLAYMENU:
                OnHighlightGlowingBar((int)mainMenuSub);
                mainMenuView.ActiveMainMenuBar(true, (int)mainMenuSub);
                break;

            // Example: with the EXHIBITION panel (0) open, SINGLE makes playSub 100 and
            // previousPlaySub 0. State (1, 0) is saved, and on return Start reopens the exhibition
            // panel.
            case MainMenuPlaySub.SINGLE:
                DataManager.Instance.OnSaveSelectedGameType (GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.EXHIBITION);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                // The state must be saved before this call, because Start on the next menu load
                // reads it back.
                SceneManager.GetInstance ().LoadLevel (5, false);
                break;

            case MainMenuPlaySub.DOUBLE:
                DataManager.Instance.OnSaveSelectedGameType (GameType.DOUBLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.EXHIBITION);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance ().LoadLevel (5, false);
                break;

            case MainMenuPlaySub.MULTIPLAYERLAN:
                DataManager.Instance.OnSaveSelectedGameType (GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.LAN);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance ().LoadLevel (7, false);
                break;

            case MainMenuPlaySub.MULTIPLAYERONLINE:
                DataManager.Instance.OnSaveSelectedGameType (GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.ONLINE);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance ().LoadLevel (7, false);
                break;

            default:
                UnityEngine.Debug.Log("Invalid input value...");
                break;
        }
    }

    /// <summary>
    /// Handling events when a UI transition has complete
    /// </summary>
    /// <param name="_control">If any event has to be trigger</param>
    public void OnUITransitionComplete(bool _control)
    {
        // A false argument does nothing here.
        if (_control)
        {
            if (!isInitAch)
            {
                DailyAchievementController.Instance.Init ();
                isInitAch = true;
            }

            //FB Login
            if (!DataManager.Instance.IsShowPlayerTag)
            {
                // With auto login on, status 2 runs FB_Login_2 and status 1 runs PlayerTagLogin.
                // Any other status leaves IsShowPlayerTag false, so a later completion tries
                // again.
                if (PlayerDataManager.Instance.IsAutoLogin && PlayerDataManager.Instance.LoginStatus == 2) //Facebook login not yet auth. Login here
                {
                    print("FB is not log in");
                    PlayerTagsUIHandler.Instance.Init ();
                    PlayerTagsUIHandler.Instance.UI_Interface.background.SetActive (false);
                    PlayerTagsUIHandler.Instance.FB_Login_2 ();
                    DataManager.Instance.IsShowPlayerTag = true;
                }
                else if (PlayerDataManager.Instance.IsAutoLogin && PlayerDataManager.Instance.LoginStatus == 1) //Login PT only
                {
                    PlayerTagsUIHandler.Instance.Init ();
                    PlayerTagsUIHandler.Instance.UI_Interface.background.SetActive (false);
                    // The coroutine runs on this MonoBehaviour, so Unity stops it if this object
                    // is disabled or destroyed.
                    StartCoroutine (PlayerTagsUIHandler.Instance.PlayerTagLogin ());
                    DataManager.Instance.IsShowPlayerTag = true;
                }
            }
        }
    }

    /// <summary>
    /// Update HOME SUB UI of MAINMENU
    /// </summary>
    /// <param name="_value">Home sub modes</param>
    /// 
    public void UpdateHomeUI(int _value)
    {
        // Mirror of UpdatePlayUI's check: values are routed to play handling while the play page
        // is current.
        if(mainMenuSub == MainMenuSub.PLAY)
        {
            UpdatePlayUI (_value);
            return;
        }

        previousHomeSub = homeSub;
        homeSub = (HomeMenuSub)_value;

        switch (homeSub)
        {
            // TIP, ACHIEVEMENT and MULTIPLAYER open overlays without a panel transition. Clicks
            // come back at once, and ReposHomeUI does nothing for them.
            case HomeMenuSub.TIP:
                mainMenuView.enableClick = true;
                TipBoxManager.Instance.RandomTip ();
                break;
            case HomeMenuSub.ACHIEVEMENT:
                mainMenuView.enableClick = true;
                DailyAchievementController.Instance.ShowDailyAchievement ();
                break;
            case HomeMenuSub.EXHIBITION:
                mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
                break;

            // In the home enum this value opens the premium shop UI.
            case HomeMenuSub.MULTIPLAYER:
                mainMenuView.enableClick = true;
                shopManager.OnActivePremiumShopUi ();
                break;

            case HomeMenuSub.HOWTOPLAY:
                mainMenuView.ActiveTopBanner(false);
                mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
                break;
            case HomeMenuSub.GIFFME:
                mainMenuView.ActiveTopBanner (false);
                mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
                break;
            case HomeMenuSub.CREDIT:
                mainMenuView.ActiveTopBanner (false);
                mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
                break;

            // Back to the home bar: hide the panel that was open.
            case HomeMenuSub.HOMEMENU:
                mainMenuView.ActiveHomeSub (false, (int)previousHomeSub);
                break;

            // The scene-launch codes use the two-argument banner overload, then hide the previous
            // home panel.
            case HomeMenuSub.SINGLE:
            case HomeMenuSub.DOUBLE:
            case HomeMenuSub.MULTIPLAYERLAN:
            case HomeMenuSub.MULTIPLAYERONLINE:
                mainMenuView.ActiveTopBanner(false, 0);
                mainMenuView.ActiveHomeSub(false, (int)previousHomeSub);
                break;


            default:
                UnityEngine.Debug.Log("Invalid input value...");
                break;
        }

        uiAudio.OnUITransition();
    }

    /// <summary>
    /// Repositioning HOME SUB UI of MAINMENU
    /// </summary>
    public void ReposHomeUI()
    {
        
        //Resume Top Banner Background (if banned)
        if(!isBannerIn)
        {
            mainMenuView.ActiveTopBanner (true);
            isBannerIn = true;
        }

        //Join Game To Main Menu Regulator
        if (!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame)
        { 
            if(!DataManager.Instance.IsApplicationLoaded)
                DataManager.Instance.IsApplicationLoaded = true;
            
            if(DataManager.Instance.IsJoinedGame)
                DataManager.Instance.IsJoinedGame = false;

            if(!DataManager.Instance.IsMenuScene)
                DataManager.Instance.IsMenuScene = true;
        }

        // Second phase for home, keyed on the homeSub stored by UpdateHomeUI.
        switch (homeSub)
        {
            case HomeMenuSub.TIP:
            case HomeMenuSub.ACHIEVEMENT:
            case HomeMenuSub.MULTIPLAYER:
                break;

            case HomeMenuSub.EXHIBITION:
            case HomeMenuSub.HOWTOPLAY:
            case HomeMenuSub.GIFFME:
            case HomeMenuSub.CREDIT:
                mainMenuView.ActiveHomeSub (true, (int)homeSub);
                break;

            // Same return-to-bar path as RePosUI's PLAYMENU case.
            case HomeMenuSub.HOMEMENU:
                OnHighlightGlowingBar((int)mainMenuSub);
                mainMenuView.ActiveMainMenuBar(true, (int)mainMenuSub);
                break;

            // Saves previousHomeSub as the sub state, so Start reopens the home panel that was
            // open before the match.
            case HomeMenuSub.SINGLE:
                DataManager.Instance.OnSaveSelectedGameType (GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.EXHIBITION);
                DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance ().LoadLevel (5, false);
                break;

            case HomeMenuSub.DOUBLE:
                DataManager.Instance.OnSaveSelectedGameType (GameType.DOUBLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.EXHIBITION);
                DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance ().LoadLevel (5, false);
                break;

            case HomeMenuSub.MULTIPLAYERLAN:
                DataManager.Instance.OnSaveSelectedGameType (GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.LAN);
                DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance ().LoadLevel (7, false);
                break;

            case HomeMenuSub.MULTIPLAYERONLINE:
                DataManager.Instance.OnSaveSelectedGameType (GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode (GameMode.ONLINE);
                DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance ().LoadLevel (7, false);
                break;

            default:
                UnityEngine.Debug.Log("Invalid input value...");
                break;
        }
    }

    public void tempFunc()
    {
        // Loads the scene named LocalAnalyticScene by name, replacing the current scene.
        Application.LoadLevel("LocalAnalyticScene");
    }
}
