/*
 * Drives the main menu's animated panels. Awake fills every menu label from LanguageManager. The
 * Active* methods then either start named UIController transitions for the menu bar, the home,
 * play and setting menus and their sub-panels, or save choices to DataManager and load another
 * scene. Each Active* call records isEnable and a page, then hooks a completion handler onto
 * UIController, which counts finished tweens in transitionCount until maxTransitionCount is
 * reached. AfterTransition then either chains from the menu bar into the chosen menu or ends the
 * sequence. On the way in it unlocks enableClick, on the way out it raises an OnRepos* callback,
 * and in both cases it reports through OnTransitionComplete. A finishing handler clears every
 * subscriber on UIController's completion delegate, not only its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainMenuView : MonoBehaviour
{
    public PointerClickHandler scrollRectHandler;
    public GameObject mainMenuScrollObject;
    public GameObject mainMenubar;
    public GameObject glowingObject;
    public GameObject mainMenu;
    public GameObject exhibitionMenu;
    public GameObject multiplayerMenu;
    public Button btnHome;
    public Button btnPlay;
    public Button btnGiffMe;
    public Button btnSetting;

    //Main menu text
    public Text txtHome;
    public Text txtPlay;
    public Text txtSetting;

    //Play menu text
    public Text txtExhibition;
    public Text txtTournament;
    public Text txtMultiplayer;
    public Text txtLockerRoom;
    public Text txtHowToPlay;

    //Home menu text
    public Text txtTips;
    public Text txtAchievement;
    public Text txtHomeEx;
    public Text txtHomeHow;
    public Text txtMulti;
    public Text txtCredit;

    //Exhibition menu text
    public Text txtExhibitionTitle;
    public Text txtSelectionBack;
    public Text txtSingle;
    public Text txtSingleChoose;
    public Text txtDouble;
    public Text txtDoubleChoose;

    //Multiplayer menu text
    public Text txtMultiplayerTitle;
    public Text txtMultiplayerBack;
    public Text txtLocal;
    public Text txtLocalDetail;
    public Text txtOnline;
    public Text txtOnlineDetail;

    /// <summary>
    /// Tells AfterTransition which stage a running sequence is in: MAINMENUBAR chains into a menu,
    /// and the other values finish the sequence. NONE is never assigned here.
    /// </summary>
    public enum MainMenuState
    {
        NONE,
        MAINMENUBAR,
        MAINMENU,
        HOMEMENU,
        PLAYMENU,
        SETTING
    }

    /// <summary>
    /// Starts as MAINMENUBAR. ActiveMainMenuBar, ActivePlaySub and ActiveHomeSub reset it to
    /// MAINMENUBAR, and ActiveMainMenu sets it from its page argument.
    /// </summary>
    private MainMenuState mainMenuState = MainMenuState.MAINMENUBAR;

    /// <summary>
    /// Cleared in Start and set to true only when a showing sequence finishes in AfterTransition,
    /// OnCompletePlaySub or OnCompleteHomeSub; nothing here sets it false when a panel starts to
    /// hide.
    /// </summary>
    public bool enableClick;

    public Action<int> OnPlaySubClicked;
    public Action OnButtonClicked;

    /// <summary>
    /// Raised when a hiding sequence finishes: OnReposMainUI for MAINMENU and SETTING,
    /// OnReposPlayUI for PLAYMENU and play sub-panels, OnReposHomeUI for HOMEMENU and home
    /// sub-panels.
    /// </summary>
    public Action OnReposMainUI;
    public Action OnReposPlayUI;
    public Action OnReposHomeUI;

    /// <summary>
    /// Receives isEnable only when a menu-level sequence finishes in AfterTransition, never after
    /// the bar stage or a sub-panel.
    /// </summary>
    public Action<bool> OnTransitionComplete;

    private UIController uiController;

    /// <summary>
    /// Number of completion callbacks to wait for before a sequence ends: 1 for the menu bar, and
    /// UIController.CheckTotalTweening() minus one for menus and sub-panels.
    /// </summary>
    public int maxTransitionCount;
    /// <summary>
    /// Counts completion callbacks for the current sequence; shared by AfterTransition and
    /// OnCompletePlaySub and reset to 0 by whichever of them finishes.
    /// </summary>
    private int transitionCount;

    /// <summary>
    /// Direction of the running sequence (true shows, false hides), read when it completes.
    /// </summary>
    private bool isEnable;
    /// <summary>
    /// Sub-menu index given to ActiveMainMenuBar, reused to choose the menu opened after the bar.
    /// </summary>
    private int currentSubPage;
    /// <summary>
    /// Last _sub given to ActiveMainMenu; 0 and 1 select the home and play tip boxes.
    /// </summary>
    private int currentPage;

    /// <summary>
    /// Looks up UIController before Init so every Active* method can use it. GameObject.Find only
    /// returns active objects, so if it is inactive at Awake the GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        uiController = GameObject.Find("UIController").GetComponent<UIController>();
        Init();
    }

    /// <summary>
    /// Runs after Awake, locking clicks until the first showing transition completes.
    /// </summary>
    private void Start()
    {
        enableClick = false;
    }

    /// <summary>
    /// Rebinds every label by scene path, replacing any Inspector reference, then fills it with the
    /// localized string for its key. Each path must resolve to an active object with a Text
    /// component, or the lookup throws.
    /// </summary>
    public void Init()
    {
        txtHome = GameObject.Find("TxtHome").GetComponent<Text>();
        txtPlay = GameObject.Find("TxtPlay").GetComponent<Text>();
        txtSetting = GameObject.Find("TxtSetting").GetComponent<Text>();
        txtExhibition = GameObject.Find("TxtExhibition").GetComponent<Text>();
        txtTournament = GameObject.Find("TxtTournament").GetComponent<Text>();
        txtMultiplayer = GameObject.Find("TxtMultiplayer").GetComponent<Text>();
        txtLockerRoom = GameObject.Find("TxtLockerRoom").GetComponent<Text>();
        txtHowToPlay = GameObject.Find("TxtHowToPlay").GetComponent<Text>();
        txtTips = GameObject.Find("BtnTips/TxtTitle").GetComponent<Text>();
        txtAchievement = GameObject.Find("BtnAchievement/TxtTitle").GetComponent<Text>();
        txtHomeEx = GameObject.Find("BtnExhibition/TxtTitle").GetComponent<Text>();
        txtHomeHow = GameObject.Find("BtnHowToPlay/TxtTitle").GetComponent<Text>();
        txtMulti = GameObject.Find("BtnMulti/TxtTitle").GetComponent<Text>();
        txtCredit = GameObject.Find("BtnCredits/TxtTitle").GetComponent<Text>();
        txtExhibitionTitle = GameObject.Find("ExhibitionSelection/TitleBanner/TxtTitle").GetComponent<Text>();
        txtSelectionBack = GameObject.Find("ExhibitionSelection/TitleBanner/TxtBack").GetComponent<Text>();
        txtSingle = GameObject.Find("ExhibitionSelection/BtnBigRight/TxtSingle").GetComponent<Text>();
        txtSingleChoose = GameObject.Find("ExhibitionSelection/BtnBigRight/TxtChoose").GetComponent<Text>();
        txtDouble = GameObject.Find("ExhibitionSelection/BtnBigLeft/TxtDouble").GetComponent<Text>();
        txtDoubleChoose = GameObject.Find("ExhibitionSelection/BtnBigLeft/TxtChoose").GetComponent<Text>();
        txtMultiplayerTitle = GameObject.Find("Multiplayer/TitleBanner/TxtTitle").GetComponent<Text>();
        txtMultiplayerBack = GameObject.Find("Multiplayer/TitleBanner/TxtBack").GetComponent<Text>();
        txtLocal = GameObject.Find("Multiplayer/BtnBigRight/TxtSingle").GetComponent<Text>();
        txtLocalDetail = GameObject.Find("Multiplayer/BtnBigRight/TxtChoose").GetComponent<Text>();
        txtOnline = GameObject.Find("Multiplayer/BtnBigLeft/TxtDouble").GetComponent<Text>();
        txtOnlineDetail = GameObject.Find("Multiplayer/BtnBigLeft/TxtChoose").GetComponent<Text>();

        //Main menu text
        txtHome.text = LanguageManager.Instance.GetText("home");
        txtPlay.text = LanguageManager.Instance.GetText("play");
        txtSetting.text = LanguageManager.Instance.GetText("setting");

        //Play menu text
        txtExhibition.text = LanguageManager.Instance.GetText("exhibition");
        txtTournament.text = LanguageManager.Instance.GetText("tournament");
        txtMultiplayer.text = LanguageManager.Instance.GetText("multiplayer");
        txtLockerRoom.text = LanguageManager.Instance.GetText("locker_room");
        txtHowToPlay.text = LanguageManager.Instance.GetText("how_to_play");

        //Home menu text
        txtTips.text = LanguageManager.Instance.GetText("tips");
        txtAchievement.text = LanguageManager.Instance.GetText("achievement");
        txtHomeEx.text = LanguageManager.Instance.GetText("exhibition");
        txtHomeHow.text = LanguageManager.Instance.GetText("how_to_play");
        // The BtnMulti label is filled from the premium_shop key.
        txtMulti.text = LanguageManager.Instance.GetText("premium_shop");
        txtCredit.text = LanguageManager.Instance.GetText("credit");

        //Exhibition menu text
        txtExhibitionTitle.text = LanguageManager.Instance.GetText("exhibition");
        txtSelectionBack.text = LanguageManager.Instance.GetText("back");
        txtSingle.text = LanguageManager.Instance.GetText("exhibition_single");
        txtSingleChoose.text = LanguageManager.Instance.GetText("exhibition_single_detail");
        txtDouble.text = LanguageManager.Instance.GetText("exhibition_double");
        txtDoubleChoose.text = LanguageManager.Instance.GetText("exhibition_double_detail");

        //Multiplayer menu text
        txtMultiplayerTitle.text = LanguageManager.Instance.GetText("multiplayer");
        txtMultiplayerBack.text = LanguageManager.Instance.GetText("back");
        txtLocal.text = LanguageManager.Instance.GetText("multiplayer_lan");
        txtLocalDetail.text = LanguageManager.Instance.GetText("multiplayer_lan_detail");
        txtOnline.text = LanguageManager.Instance.GetText("multiplayer_online");
        txtOnlineDetail.text = LanguageManager.Instance.GetText("multiplayer_online_detail");
    }

    /// <summary>
    /// Gives the pressed color to the selected main bar label and the idle color to the other two;
    /// any other MainMenuSub value leaves all three colors unchanged.
    /// </summary>
    public void HighlightText(MainMenuManager.MainMenuSub _value, Color32 _pressed, Color32 _idle)
    {
        switch (_value)
        {
            case MainMenuManager.MainMenuSub.HOME:
                txtHome.color = _pressed;
                txtPlay.color = _idle;
                txtSetting.color = _idle;
                break;
            case MainMenuManager.MainMenuSub.PLAY:
                txtHome.color = _idle;
                txtPlay.color = _pressed;
                txtSetting.color = _idle;
                break;
            case MainMenuManager.MainMenuSub.SETTING:
                txtHome.color = _idle;
                txtPlay.color = _idle;
                txtSetting.color = _pressed;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Forwards to the currency system's top banner, passing _delay through.
    /// </summary>
    public void ActiveTopBanner(bool _control, float _delay = 0f)
    {
        CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(_control, _delay);
    }

    /// <summary>
    /// First stage of opening or closing a menu. It plays MenuBarIn in the given direction and
    /// waits for one completion, after which AfterTransition calls ActiveMainMenu(_control,
    /// _currSub, _currSub + 1). For example, _currSub 1 opens the play menu with page 2, so the
    /// state becomes PLAYMENU.
    /// </summary>
    public void ActiveMainMenuBar(bool _control, int _currSub)
    {
        isEnable = _control;
        currentSubPage = _currSub;
        uiController.ActivateUI(_control, new string[] { "MenuBarIn" });
        mainMenuState = MainMenuState.MAINMENUBAR;

        maxTransitionCount = 1;
        uiController.OnCompleteTransition += AfterTransition;
    }

    /// <summary>
    /// Plays the in or out animation for the menu chosen by _sub (0 home, 1 play, 2 setting) and
    /// maps _page 0 to 3 onto MAINMENU, HOMEMENU, PLAYMENU and SETTING. Any other _page keeps the
    /// previous state. Any other _sub plays nothing, but still records the page and subscribes.
    /// </summary>
    public void ActiveMainMenu(bool _control, int _sub, int _page = 0)
    {
        isEnable = _control;

        switch (_sub)
        {
            //Home Menu
            case 0:
                if (_control)
                {
                    uiController.ActivateUI(true, new string[] { "HomeMenuIn" });
                }
                else
                {
					uiController.ActivateUI(false, new string[] { "HomeMenuOut" });
                }
                break;
            //Play Menu
            case 1:
                if (_control)
                {
                    uiController.ActivateUI(true, new string[] { "PlayMenuIn" });
                }
                else
                {
					uiController.ActivateUI(false, new string[] { "PlayMenuOut" });
                }
                break;
            //Setting
            case 2:
                // Settings uses the one SettingMenuIn name for both directions and passes _control
                // through instead of switching names.
                uiController.ActivateUI(_control, new string[] { "SettingMenuIn" });
                break;
            default:
                break;
        }

        currentPage = _sub;

        if (_page == 0)
        {
            mainMenuState = MainMenuState.MAINMENU;
        }
        else if (_page == 1)
        {
            mainMenuState = MainMenuState.HOMEMENU;
        }
        else if (_page == 2)
        {
            mainMenuState = MainMenuState.PLAYMENU;
        }
        else if (_page == 3)
        {
            mainMenuState = MainMenuState.SETTING;
        }

        // Waits for one fewer than the tweens UIController reports. With 3 tweens the sequence
        // ends on the second callback; with 1 or 0 the limit is 0 or less, so the first callback
        // ends it.
        maxTransitionCount = uiController.CheckTotalTweening() - 1;
        uiController.OnCompleteTransition += AfterTransition;
    }

    /// <summary>
    /// Completion handler for ActiveMainMenuBar and ActiveMainMenu. It returns early until
    /// transitionCount reaches maxTransitionCount, then resets both counters and the UIController
    /// delegate before acting on mainMenuState.
    /// </summary>
    public void AfterTransition()
    {
        transitionCount++;

        if (transitionCount < maxTransitionCount)
        {
            return;
        }
        else
        {
            transitionCount = 0;
            maxTransitionCount = 0;

            // Must come before the switch below. The MAINMENUBAR case calls ActiveMainMenu, which
            // subscribes this handler again, and clearing afterwards would drop that new
            // subscription and stall the chain.
            uiController.OnCompleteTransition = null;

            // Tip boxes appear only when showing MAINMENU, HOMEMENU or PLAYMENU, and only while
            // SceneManager's count for the loaded level's name is at most 1. currentPage 0 picks
            // home tips, 1 picks play tips, and any other page shows none.
            if (isEnable)
            {
                if (mainMenuState == MainMenuState.MAINMENU || mainMenuState == MainMenuState.HOMEMENU
                    || mainMenuState == MainMenuState.PLAYMENU)
                {
                    if (SceneManager.GetInstance().GetSceneCount(Application.loadedLevelName) <= 1)
                    {
                        if (currentPage == 0)
                        {
                            TipBoxManager.Instance.ShowTipBox(SceneState.HOMEMENU);
                        }

                        if (currentPage == 1)
                        {
                            TipBoxManager.Instance.ShowTipBox(SceneState.PLAYMENU);
                        }
                    }
                }
            }

            switch (mainMenuState)
            {
                case MainMenuState.MAINMENUBAR:
                    // Bar finished: start the second stage in the same direction with
                    // currentSubPage + 1 as the page, so sub 0, 1 and 2 map to HOMEMENU, PLAYMENU
                    // and SETTING.
                    ActiveMainMenu(isEnable, currentSubPage, currentSubPage + 1);
                    break;
                // Each menu-level state ends the same way: unlock clicks when showing, call the
                // matching reposition callback when hiding, then report the direction.
                case MainMenuState.MAINMENU:
                    if (isEnable)
                    {
                        enableClick = true;
                    }

                    if (!isEnable)
                    {
                        if (OnReposMainUI != null)
                        {
                            OnReposMainUI();
                        }
                    }

                    if (OnTransitionComplete != null)
                    {
                        OnTransitionComplete(isEnable);
                    }
                    break;
                case MainMenuState.HOMEMENU:
                    if (isEnable)
                    {
                        enableClick = true;
                    }

                    if (!isEnable)
                    {
                        if (OnReposHomeUI != null)
                        {
                            OnReposHomeUI();
                        }
                    }

                    if (OnTransitionComplete != null)
                    {
                        OnTransitionComplete(isEnable);
                    }
                    break;
                case MainMenuState.PLAYMENU:

                    if (isEnable)
                    {
                        enableClick = true;
                    }

                    if (!isEnable)
                    {
                        if (OnReposPlayUI != null)
                        {
                            OnReposPlayUI();
                        }
                    }

                    if (OnTransitionComplete != null)
                    {
                        OnTransitionComplete(isEnable);
                    }
                    break;
                // SETTING uses OnReposMainUI on hide, like MAINMENU.
                case MainMenuState.SETTING:{
                        if(isEnable)
                        {
                            enableClick = true;
                        }

                        if(!isEnable)
                        {
                            if(OnReposMainUI != null)
                            {
                                OnReposMainUI();
                            }
                        }

                        if(OnTransitionComplete != null)
                        {
                            OnTransitionComplete(isEnable);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Handles a play-menu choice. Values 0 and 1 slide the exhibition or multiplayer sub-panel
    /// together with its bar. Value 2 saves a winning score of 21 and loads level 9, 3 loads level
    /// 8, and 4 sets up a tutorial exhibition and loads level 11. The scene-loading cases act only
    /// when _control is true.
    /// </summary>
    public void ActivePlaySub(bool _control, int _sub)
    {
        isEnable = _control;

        switch (_sub)
        {
            //Exhibition
            case 0:
                uiController.ActivateUI(_control, new string[] { "ExhibitionBar" });
                if (isEnable)
                {
                    uiController.ActivateUI(true, new string[] { "ExhibitionSubIn" });
                }
                else
                {
                    uiController.ActivateUI(false, new string[] { "ExhibitionSubOut" });
                }
                // Same tween-count rule as ActiveMainMenu, so OnCompletePlaySub finishes on
                // callback number total minus one.
                maxTransitionCount = uiController.CheckTotalTweening() - 1;
                break;
            //Multiplayer
            case 1:
                uiController.ActivateUI(_control, new string[] { "MultiplayerBar" });
                if (isEnable)
                {
                    uiController.ActivateUI(true, new string[] { "MultiplayerSubIn" });
                }
                else
                {
                    uiController.ActivateUI(false, new string[] { "MultiplayerSubOut" });
                }
                maxTransitionCount = uiController.CheckTotalTweening() - 1;
                break;
            case 2:
                if (isEnable)
                {
                    DataManager.Instance.ResetMainMenuState();
                    DataManager.Instance.OnSaveSelectedWinningScore(21);
                    SceneManager.GetInstance().LoadLevel(9, false);
                }
                break;
            case 3:
                if (isEnable)
                {
                    DataManager.Instance.ResetMainMenuState();
                    SceneManager.GetInstance().LoadLevel(8, false);
                }
                break;
            //Tutorial
            case 4:
                if (isEnable)
                {
                    DataManager.Instance.OnSaveSelectedGameType(GameType.TUTORIAL);
                    DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                    DataManager.Instance.ResetMainMenuState();
                    SceneManager.GetInstance().LoadLevel(11);
                }
                break;
            // An unknown _sub has nothing to animate, so it finishes at once: with the limit at 0,
            // the first increment in OnCompletePlaySub already reaches it.
            default:
                maxTransitionCount = 0;
                OnCompletePlaySub();
                break;
        }

        // OnCompletePlaySub never reads this state; only AfterTransition would chain from it.
        mainMenuState = MainMenuState.MAINMENUBAR;
        uiController.OnCompleteTransition += OnCompletePlaySub;
    }

    /// <summary>
    /// Counts callbacks like AfterTransition but has no state switch or tip boxes. Once enough
    /// arrive, it clears the counters and the whole UIController delegate, then unlocks clicks when
    /// showing or raises OnReposPlayUI when hiding.
    /// </summary>
    public void OnCompletePlaySub()
    {
        transitionCount++;

        if (transitionCount < maxTransitionCount)
        {
            return;
        }
        else
        {
            transitionCount = 0;
            maxTransitionCount = 0;

            uiController.OnCompleteTransition = null;

            if (isEnable)
            {
                enableClick = true;
            }

            if (!isEnable)
            {
                if (OnReposPlayUI != null)
                {
                    OnReposPlayUI();
                }
            }
        }
    }

    /// <summary>
    /// Home-menu counterpart of ActivePlaySub. Values 0 and 1 play nothing, 2 and 6 slide the
    /// exhibition or multiplayer sub-panel, 3 starts the tutorial, and 4 and 5 load levels 13 and
    /// 14, each load happening only when _control is true. It sets no maxTransitionCount, because
    /// its handler ends on the first callback.
    /// </summary>
    public void ActiveHomeSub(bool _control, int _sub)
    {
        isEnable = _control;

        switch (_sub)
        {
            case 0:
                break;
            case 1:
                break;
            // Exhibition
            case 2:
                uiController.ActivateUI(_control, new string[] { "ExhibitionBar" });
                if (isEnable)
                {
                    uiController.ActivateUI(true, new string[] { "ExhibitionSubIn" });
                }
                else
                {
                    uiController.ActivateUI(false, new string[] { "ExhibitionSubOut" });
                }
                break;
            // Tutorial
            case 3:
                if (isEnable)
                {
                    DataManager.Instance.OnSaveSelectedGameType(GameType.TUTORIAL);
                    DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                    DataManager.Instance.ResetMainMenuState();
                    SceneManager.GetInstance().LoadLevel(11);
                }
                break;
            case 4:
                if (isEnable)
                {
                    DataManager.Instance.ResetMainMenuState();
                    SceneManager.GetInstance().LoadLevel(13, false);
                }
                break;
            case 5:
                if (isEnable)
                {
                    DataManager.Instance.ResetMainMenuState();
                    SceneManager.GetInstance().LoadLevel(14);
                }
                break;
            case 6:
                uiController.ActivateUI(_control, new string[] { "MultiplayerBar" });
                if (isEnable)
                {
                    uiController.ActivateUI(true, new string[] { "MultiplayerSubIn" });
                }
                else
                {
                    uiController.ActivateUI(false, new string[] { "MultiplayerSubOut" });
                }
                break;
            default:
                OnCompleteHomeSub();
                break;
        }

        mainMenuState = MainMenuState.MAINMENUBAR;
        // Registered through UIController.AddOnCompleteTransition instead of +=, and paired with
        // ClearOnCompleteTrasition in the handler.
        uiController.AddOnCompleteTransition(OnCompleteHomeSub);
    }

    /// <summary>
    /// Keeps no callback count, so the first completion clears UIController's handlers and ends the
    /// sequence. It then unlocks clicks when showing or raises OnReposHomeUI when hiding.
    /// </summary>
    public void OnCompleteHomeSub()
    {
        uiController.ClearOnCompleteTrasition();

        if (isEnable)
        {
            enableClick = true;
        }

        if (!isEnable)
        {
            if (OnReposHomeUI != null)
            {
                OnReposHomeUI();
            }
        }
    }
}
