/*
 * Holds the tournament screen's widgets and forwards user actions to whoever subscribes to its
 * delegates. Awake fills localized labels and finds the day, trophy, highlight and blocker
 * children by name. Start raises OnInitialize and OnShowDate, then fades the black-out plane away
 * and raises OnCheckTournament when the fade ends. Button clicks play a sound and pass an index to
 * OnButtonPressed, and EventShow pushes three event entries into the event buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TournamentView : MonoBehaviour {

    #region Delegates/Events

    /// <summary>
    /// Receives the header date text and the four day-button date texts so the subscriber can fill
    /// them.
    /// </summary>
    public delegate void ShowDateAction(Text dateText, Text firstDayText, Text secondDayText, Text thirdDayText, Text fourthDayText);
    public ShowDateAction OnShowDate;

    public System.Action<int> OnButtonPressed;

    public System.Action OnInitialize;

    public System.Action OnCheckTournament;

    #endregion

    #region Components

    public Canvas tournamentCanvas;

    public Button backBtn;
    public Text txtBack;

    public GameObject nextText;
    public Button nextBtn;

    public Text title;

    public CanvasGroup blackOutPlane;

    public Text date;

    public Sprite selectedDay;
    public Sprite unselectedDay;

    public Button firstDay;
    public Text firstDayDate;
    public GameObject firstDayTrophy;
    public GameObject firstDaySelect;

    public Button  secondDay;
    public Text    secondDayDate;
    public GameObject secondDayTrophy;
    public GameObject secondDaySelect;

    public Button thirdDay;
    public Text thirdDayDate;
    public GameObject thirdDayTrophy;
    public GameObject thirdDaySelect;

    public Button fourthDay;
    public Text fourthDayDate;
    public GameObject fourthDayTrophy;
    public GameObject fourthDaySelect;

    public GameObject mainBlocker;
    public GameObject notice;
    public Text noticeTxt;
    public GameObject worldCupComplete;

    /// <summary>
    /// Sized 3 here; Awake and EventShow index 0 to 2, so the Inspector arrays need at least three
    /// entries.
    /// </summary>
    public TournamentEventButton[] eventInfo = new TournamentEventButton[3];
    public GameObject[] highlightedBar = new GameObject[3];
    public GameObject[] blocker = new GameObject[3];

    public Text txtRanking;
    public Text txtPlayer;
    public Text txtJSPoint;

    public Text txtMatchPoint;

    public Text txtPlayerTitle;
    public Text txtOpponentTitle;
    public Text txtBtnCompetitors;

    public Text p1Offense;
    public Text p1Defense;
    public Text p1Accuracy;

    public Text p2Offense;
    public Text p2Defense;
    public Text p2Accuracy;

    public TournamentMatchInfo playerInfo;
    public TournamentMatchInfo opponentInfo;
    public TournamentMatchInfo stadiumInfo;

    public Text competitorTitle;
    public RectTransform competitorList;
    public RectTransform competitorPanelPrefab;

    public RectTransform rankingList;
    public RectTransform rankingListPrefab;

    public GameObject imgAvatar;

    private UIAudio uiAudio;

    #endregion

    #region Awake Method

    private void Awake() {
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();

        // Replaces the Inspector references for these labels with scene lookups by name, so those
        // objects must exist.
        txtBack = GameObject.Find("TxtBack").GetComponent<Text>();

        txtBack.text = LanguageManager.Instance.GetText("back");
        txtPlayerTitle.text = LanguageManager.Instance.GetText("player");
        txtOpponentTitle.text = LanguageManager.Instance.GetText("opponent");
        txtBtnCompetitors.text = LanguageManager.Instance.GetText("competitors");
        p1Offense.text = LanguageManager.Instance.GetText("Offense");
        p1Defense.text = LanguageManager.Instance.GetText("Defense");
        p1Accuracy.text = LanguageManager.Instance.GetText("Accuracy");

        p2Offense.text = LanguageManager.Instance.GetText("Offense");
        p2Defense.text = LanguageManager.Instance.GetText("Defense");
        p2Accuracy.text = LanguageManager.Instance.GetText("Accuracy");
        // Example: a winning score of 21 gives "21 " followed by the localized word for points.
        txtMatchPoint.text = TournamentDataManager.GetInstance().GetWinningScore()+ " " + LanguageManager.Instance.GetText("points");
        txtRanking     = GameObject.Find("Ranking/RankingBase/RankingTitle/RankTxt").GetComponent<Text>();
        txtPlayer      = GameObject.Find("Ranking/RankingBase/RankingTitle/PlayerTxt").GetComponent<Text>();
        txtJSPoint     = GameObject.Find("Ranking/RankingBase/RankingTitle/PointTxt").GetComponent<Text>();
        txtRanking.text= LanguageManager.Instance.GetText("rank");
        txtPlayer.text = LanguageManager.Instance.GetText("player");
        txtJSPoint.text = LanguageManager.Instance.GetText("jspoint");

        // Each day button needs children named "Date", "WorldCup" and "Select".
        firstDayDate = firstDay.transform.FindChild("Date").GetComponent<Text>();
        firstDayTrophy = firstDay.transform.FindChild("WorldCup").gameObject;
        firstDaySelect = firstDay.transform.FindChild("Select").gameObject;

        secondDayDate = secondDay.transform.FindChild("Date").GetComponent<Text>();
        secondDayTrophy = secondDay.transform.FindChild("WorldCup").gameObject;
        secondDaySelect = secondDay.transform.FindChild("Select").gameObject;

        thirdDayDate = thirdDay.transform.FindChild("Date").GetComponent<Text>();
        thirdDayTrophy = thirdDay.transform.FindChild("WorldCup").gameObject;
        thirdDaySelect = thirdDay.transform.FindChild("Select").gameObject;

        fourthDayDate = fourthDay.transform.FindChild("Date").GetComponent<Text>();
        fourthDayTrophy = fourthDay.transform.FindChild("WorldCup").gameObject;
        fourthDaySelect = fourthDay.transform.FindChild("Select").gameObject;

        for (int i = 0; i < 3; i++) {
            highlightedBar[i] = eventInfo[i].transform.FindChild("Highlighted").gameObject;
            blocker[i] = eventInfo[i].transform.FindChild("Blocker").gameObject;
        }
    }
    #endregion

    #region Start Method

    /// <summary>
    /// The delegates are read here rather than in Awake, so subscribers assigned after
    /// instantiation but before the first frame are still called. The order is initialize, then
    /// dates, then the fade.
    /// </summary>
    private void Start() {
        if (OnInitialize != null) {
            OnInitialize();
        }

        if (OnShowDate != null) {
            OnShowDate(date, firstDayDate, secondDayDate, thirdDayDate, fourthDayDate);
        }

        // Tweens the plane alpha from 1 to 0 over 0.2 seconds, calling BlackOutAlpha at each step.
        LeanTween.value(this.gameObject, BlackOutAlpha, 1f, 0f, 0.2f).setOnComplete(BlackOutAlphaCallback);
    }
    #endregion

    #region BlackOutPlane Method

    private void BlackOutAlpha(float _alpha) {
        blackOutPlane.alpha = _alpha;
    }

    /// <summary>
    /// OnCheckTournament runs only once the screen is visible, and the plane is then hidden so it
    /// stops covering the UI.
    /// </summary>
    private void BlackOutAlphaCallback() {
        if (OnCheckTournament != null) {
            OnCheckTournament();
        }

        blackOutPlane.gameObject.SetActive(false);
    }
    #endregion

    #region Button Method

    /// <summary>
    /// The click sound plays even when nothing handles OnButtonPressed.
    /// </summary>
    public void ButtonPressed(int _button) {
        uiAudio.OnButtonClicked();
        if (OnButtonPressed != null) {
            OnButtonPressed(_button);
        }
    }
    #endregion

    #region Event Method

    /// <summary>
    /// Reads _info[0] to _info[2], so a list with fewer than three entries throws.
    /// </summary>
    public void EventShow(List<TournamentEventInfo> _info) {
        for (int i = 0; i < 3; i++) {
            eventInfo[i].ShowEventInfo(_info[i]);
        }
    }
    #endregion

    #region Button Disable/Enable

    /// <summary>
    /// Turning off the canvas's GraphicRaycaster stops all pointer input to its buttons without
    /// changing how they look.
    /// </summary>
    public void DisableButton() {
        tournamentCanvas.GetComponent<GraphicRaycaster>().enabled = false;
    }

    public void EnableButton() {

        tournamentCanvas.GetComponent<GraphicRaycaster>().enabled = true;
    }
    #endregion
}
