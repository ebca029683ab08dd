/*
 * Drives the in-match HUD. Awake finds every UI element by scene path, and public methods then let
 * game logic update scores, flags and the stamina and supershot meters, toggle guides and hit
 * indications, and show timed banners. Named UI pieces are shown and hidden through
 * UIController.ActivateUI. Meter fills are animated by MeterController coroutines, and each update
 * stops the change in progress before starting its own. The toast coroutines invoke
 * OnBannerTransitionDone once and then clear it, so a listener must be attached again for each
 * banner.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InGameView : MonoBehaviour
{
    Canvas canvas;
    UIController uiController;

    public Action OnBannerTransitionDone;

    Image energy;

    Image energyRef1;
    Image energyRef2;
    Image energyRef3;

    Image supershot;

    public Action OnStaminaBtnClicked;

    GameObject energyBar;
    GameObject supershotBar;

    Text txtEnergyCount;
    Text txtSupershotCount;

    public Indication oneFinger;
    public Indication twoFinger;
    public RectTransform smashGuide;
    public RectTransform supershotGuide;

    bool isTurning = false;
    bool isSupershotPlaying = false;
    int guideDir;

    private Action OnRepeat;

    public GameObject objScoreGame1;

    public Image tourneyLogo;
    
    public Image player1Flag;
    public Text player1Name;
    public Text player1Score1;
    
    public Image player2Flag;
    public Text player2Name;
    public Text player2Score1;
    

    public GameObject scoredObj;
    public Text scoredText;
    public Text scoredText2;

    GameObject btnPause;
    GameObject pausemenuObj;

    Text txtBack;
    Button btnBack;
    Text txtManual;
    Button btnManual;
    Text txtMainmenu;
    Button btnMainmenu;

    Text txtSuperShotBar;
    Text txtStaminaBar;
    Text txtSmashGuide;
    Text txtSupershotGuide;
    Text txtStaminaGuide;

    /// <summary>
    /// GameObject.Find only locates active objects, so every path must be active in the scene when
    /// Awake runs; panels are hidden only after their lookup.
    /// </summary>
    void Awake()
    {
        canvas = GetComponent<Canvas>();
        uiController = GameObject.Find("UIController").GetComponent<UIController>();

        InitGameBar();
        InitScore();
        InitPausemenu();

        // In the tutorial btnPause stays null, and ActivePauseButton returns early for that case.
        if (DataManager.Instance.GetCurrentGameType() != GameType.TUTORIAL)
            InitPauseButton();

    }

    void InitGameBar()
    {
        supershotBar = GameObject.Find("Supershot");
        supershot = (Image)GameObject.Find("Supershot/Value").GetComponent<Image>();
        txtSupershotCount = (Text)GameObject.Find("Supershot/ImgSs/TxtSupershotCount").GetComponent<Text>();

        energyBar = GameObject.Find("Energy");
        // Taps on the stamina bar reach OnStaminaBtnClicked through OnStaminaClicked.
        energyBar.GetComponent<PointerClickHandler>().OnPointerUpCallback += OnStaminaClicked;
        energy = (Image)GameObject.Find("Energy/Value").GetComponent<Image>();
        // The three RefValue images serve as sprite sources; UpdateStaminaFill copies one of their
        // sprites into energy according to the stamina level.
        energyRef1 = (Image)GameObject.Find("Energy/RefValue1").GetComponent<Image>();
        energyRef2 = (Image)GameObject.Find("Energy/RefValue2").GetComponent<Image>();
        energyRef3 = (Image)GameObject.Find("Energy/RefValue3").GetComponent<Image>();
        txtEnergyCount = (Text)GameObject.Find("Energy/ImgE/TxtEnergyCount").GetComponent<Text>();

        txtStaminaBar = GameObject.Find("Energy/TxtEnergy").GetComponent<Text>();
        txtSuperShotBar = GameObject.Find("Supershot/TxtSupershot").GetComponent<Text>();
        txtStaminaBar.text = LanguageManager.Instance.GetText("stamina");
        txtSuperShotBar.text = LanguageManager.Instance.GetText("supershot");

        txtSmashGuide = GameObject.Find("SmashGuide/TextBox/TxtDoubleSwipe").GetComponent<Text>();
        txtSupershotGuide = GameObject.Find("SupershotGuide/TextBox/TxtDoubleSwipe").GetComponent<Text>();
        // Each guide shows two localized lines: the move's name, then its instructions.
        txtSmashGuide.text = LanguageManager.Instance.GetText("smash") + "\n" + LanguageManager.Instance.GetText("smash_guide");
        txtSupershotGuide.text = LanguageManager.Instance.GetText("supershot") + "\n" + LanguageManager.Instance.GetText("supershot_guide");
        
    }

    void InitScore()
    {
        scoredObj = GameObject.Find("InGameUi/ScoreDisplay");

        tourneyLogo = (Image)GameObject.Find("InGameUi/ScoreDisplay/TournamentLogo").GetComponent<Image>();

        player1Flag = (Image)GameObject.Find("InGameUi/ScoreDisplay/Player1Flag").GetComponent<Image>();
        player1Name = (Text)GameObject.Find("InGameUi/ScoreDisplay/Player1Name").GetComponent<Text>();
        player1Score1 = (Text)GameObject.Find("InGameUi/ScoreDisplay/Player1Score1").GetComponent<Text>();

        player2Flag = (Image)GameObject.Find("InGameUi/ScoreDisplay/Player2Flag").GetComponent<Image>();
        player2Name = (Text)GameObject.Find("InGameUi/ScoreDisplay/Player2Name").GetComponent<Text>();
        player2Score1 = (Text)GameObject.Find("InGameUi/ScoreDisplay/Player2Score1").GetComponent<Text>();
    }

    void InitPausemenu()
    {
        pausemenuObj = GameObject.Find("InGameUi/PauseMenuPanel");

        txtBack = (Text)GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/TxtBack").GetComponent<Text>();
        btnBack = (Button)GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnBack").GetComponent<Button>();

        txtMainmenu = (Text)GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext").GetComponent<Text>();
        btnMainmenu = (Button)GameObject.Find("InGameUi/PauseMenuPanel/PauseMenu/TitleBanner/BtnNext").GetComponent<Button>();

        // Hidden only after its children were found, since Find cannot reach inactive objects.
        pausemenuObj.SetActive(false);
    }

    public void InitPauseButton()
    {
        btnPause = GameObject.Find("InGameUi/PauseButton");
        // Starts hidden; ActivePauseButton shows it later.
        btnPause.SetActive(false);

    }

    /// <summary>
    /// Turns off all three hit indication panels.
    /// </summary>
    void HideView()
    {
        ActiveHitIndicationExcellent(false);
        ActiveHitIndicationGood(false);
        ActiveHitIndicationPoor(false);
    }

    public void CanvasSwitcher(bool _control)
    {
        canvas.enabled = _control;
    }

    public void UiObjectSwitcher(GameObject _obj, bool _control)
    {
        _obj.SetActive(_control);
    }

    /// <summary>
    /// Banner and text get the same timing, so they appear and disappear together; the completion
    /// callback still runs once, because the first coroutine to reach the check clears it.
    /// </summary>
    public void ActiveNoticeBanner(float _activeTime, float _delayTime = 0)
    {
        StartToast("NoticeBanner", _activeTime, _delayTime);
        StartToast("NoticeText", _activeTime, _delayTime);
    }

    public void StartToast(string _ui, float _toastTime, float _delayTime = 0f)
    {
        StartCoroutine(Toast(_ui, _toastTime, _delayTime));
    }

    public void StartToast(string _uiIn, string _uiOut, float _toastTime, float _delayTime = 0f)
    {
        StartCoroutine(Toast(_uiIn, _uiOut, _toastTime, _delayTime));
    }

    /// <summary>
    /// Waits _delayTime, shows _ui, then hides it after _toastTime; with delay 1 and toast 2 the
    /// element is visible from 1 s to 3 s.
    /// </summary>
    IEnumerator Toast(string _ui, float _toastTime, float _delayTime)
    {
        yield return new WaitForSeconds(_delayTime);

        uiController.ActivateUI(true, _ui);
        yield return new WaitForSeconds(_toastTime);
        uiController.ActivateUI(false, _ui);

        if(OnBannerTransitionDone != null)
        {
            OnBannerTransitionDone();
            OnBannerTransitionDone = null;
        }
    }

    /// <summary>
    /// Unlike the single-name overload, the element turned off (_uiOut) can differ from the one
    /// turned on (_uiIn).
    /// </summary>
    IEnumerator Toast(string _uiIn, string _uiOut, float _toastTime, float _delayTime)
    {
        yield return new WaitForSeconds(_delayTime);

        uiController.ActivateUI(true, _uiIn);
        yield return new WaitForSeconds(_toastTime);
        uiController.ActivateUI(false, _uiOut);

        if (OnBannerTransitionDone != null)
        {
            OnBannerTransitionDone();
            OnBannerTransitionDone = null;
        }

    }

    public void ActiveSmashGuide(bool _control)
    {
        uiController.ActivateUI(_control, "SmashGuide");
    }

    public void ActiveSupershotGuide(bool _control)
    {
        uiController.ActivateUI(_control, "SupershotGuide");
    }

    public void ActiveHitIndicationExcellent(bool _control)
    {
        uiController.ActivateUI(_control, "HitIndication_Excellent_In");
    }
    public void ActiveHitIndicationGood(bool _control)
    {
        uiController.ActivateUI(_control, "HitIndication_Good_In");
    }
    public void ActiveHitIndicationPoor(bool _control)
    {
        uiController.ActivateUI(_control, "HitIndication_Poor_In");
    }

    /// <summary>
    /// Only game count 1 has a score text per player; any other player number or game count is
    /// ignored.
    /// </summary>
    public void UpdatePlayerScore(int _p, int _score, int _gameCount = 1)
    {
        if (_p == 1 && _gameCount == 1)
            UpdateScore(player1Score1, _score);
    
        if (_p == 2 && _gameCount == 1)
            UpdateScore(player2Score1, _score);
    }

    public void UpdateScore(Text text, int _score)
    {
        // Re-activates a hidden score text so the first score update also makes it visible.
        if (!text.gameObject.activeInHierarchy)
            text.gameObject.SetActive(true);

        text.text = _score.ToString();
    }

    public void UpdateFlag(Sprite _p1, Sprite _p2)
    {
        player1Flag.sprite = _p1;
        player2Flag.sprite = _p2;
    }

    public void UpdateTourneyLogo(Sprite _t)
    {
        tourneyLogo.sprite = _t;
    }

    public void OnStaminaClicked()
    {
        if(OnStaminaBtnClicked != null)
            OnStaminaBtnClicked();
    }

    /// <summary>
    /// Sprite choice by level: above 70 uses RefValue1, above 20 up to 70 uses RefValue2, 20 or
    /// less uses RefValue3; so 70 picks RefValue2 and 20 picks RefValue3.
    /// </summary>
    public void UpdateStaminaFill(float _value)
    {
        MeterController.OnStopStatChange();

        if (_value > 70)
            energy.sprite = energyRef1.sprite;
        else if (_value > 20)
            energy.sprite = energyRef2.sprite;
        else
            energy.sprite = energyRef3.sprite;

        // The cast truncates, so 45.9 animates to 45 on a 0 to 100 scale.
        StartCoroutine(MeterController.StartStatChanges(energy, (int)_value, 0, 100));
    }

    public void UpdateSupershotFill(float _value)
    {
        MeterController.OnStopStatChange();

        // Any looping glow is switched to play once whenever the supershot value changes.
        ActiveSupershotGlowing(false);

        StartCoroutine(MeterController.StartStatChanges(supershot, (int)_value, 0, 100));
    }

    public void ActiveEnergyGlowing()
    {
        // The energy bar reuses the clip named "SupershotGlowing", played a single time.
        energyBar.animation["SupershotGlowing"].wrapMode = WrapMode.Once;
        energyBar.animation.Play("SupershotGlowing");
    }

    public void ActiveSupershotGlowing(bool _control)
    {
        if (_control)
        {
            supershotBar.animation["SupershotGlowing"].wrapMode = WrapMode.Loop;
            supershotBar.animation.Play("SupershotGlowing");
        }
        else
        {
            // Turning the glow off does not call Stop; it only changes the clip's wrap mode from
            // Loop to Once.
            supershotBar.animation["SupershotGlowing"].wrapMode = WrapMode.Once;
        }
    }

    public void UpdateEnergyCount(int _count)
    {
        txtEnergyCount.text = _count.ToString();
    }

    public void UpdateSupershotCount(int _count)
    {
        txtSupershotCount.text = _count.ToString();
    }

    /// <summary>
    /// Hides the score display and both meter bars together.
    /// </summary>
    public void DeActiveBar()
    {
        scoredObj.SetActive(false);
        energyBar.SetActive(false);
        supershotBar.SetActive(false);
    }


    public void ActivePauseButton(bool _control)
    {
        if (btnPause == null)
            return;

        btnPause.SetActive(_control);
    }

    /// <summary>
    /// Besides toggling activity, the panel is moved to the origin when shown and 9999 units to the
    /// right when hidden.
    /// </summary>
    public void RepositionPauseMenu(bool _control)
    {
        if (_control)
        {
            pausemenuObj.SetActive(true);
            pausemenuObj.transform.position = Vector3.zero;
        }
        else
        {
            pausemenuObj.SetActive(false);
            pausemenuObj.transform.position = Vector3.right * 9999;
        }
    }
}
