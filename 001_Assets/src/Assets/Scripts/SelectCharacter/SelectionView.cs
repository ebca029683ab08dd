/*
 * Runs the character and stadium selection screen: Awake looks up the stat bars and labels in the
 * scene, fills them with localized text and hides the three selection panels. Each transition
 * method starts named tweens through UIController.ActivateUI, reads how many tweens are running
 * into maxTransitionCount, and subscribes a handler to OnCompleteTransition. That handler counts
 * callbacks in transitionCount, acts only when the count reaches the maximum, then resets both
 * counters and sets the delegate to null. Opening or closing a big box runs in two stages:
 * OnActiveBigBox plays the out tweens, and OnBigBoxComplete plays the in tweens and then hands
 * over to OnSelectionComplete.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PlayerTags;

public class SelectionView : MonoBehaviour {

	public Text titleText;

	[Header("TEXTS")]
	public Text player1Name;
	public Text player1Country;
	public Text player2Name;
	public Text player2Country;
	public Text points;
	public Text stadiumCountry;
	public Text stadiumName;

	[Header("BUTTONS")]
	public PointerClickHandler player1SlideArea;
	public PointerClickHandler player2SlideArea;
	public PointerClickHandler stadiumSlideArea;
	public Button pointsPrevious;
	public Button pointsNext;
	public PointerClickHandler scoreSlideArea;
	public Button backButton;
	public Button nextButton;
	public Text txtBack;
	public Text txtNext;

	[Header("AVATARS")]
	public GameObject player1Avatar;
	public GameObject player2Avatar;
	public GameObject player1BigAvatar;
	public GameObject player2BigAvatar;
	public GameObject stadiumPicture;
	public GameObject stadiumBigPicture;

	public GameObject p1Tap;
	public GameObject p2Tap;
	public GameObject stadiumTap;

	/// <summary>
	/// Found by object name in Awake; every tween on this screen is started and counted through it.
	/// </summary>
	UIController uiController;
	/// <summary>
	/// Number of OnCompleteTransition callbacks the current sequence waits for; all three
	/// completion handlers share it with transitionCount and reset both to 0 when done.
	/// </summary>
	int maxTransitionCount;
	int transitionCount;
	/// <summary>
	/// onEnable keeps the last flag passed to ActiveSelection or ActiveJSShopPanel; onEnableInput
	/// backs the OnEnableInput property.
	/// </summary>
	bool onEnable = false, onEnableInput = false;

	/// <summary>
	/// Raised by OnSelectionComplete and OnJSShopPanelComplete once their tween count is reached.
	/// </summary>
	public Action OnTransitionComplete;
	public Action OnBigBoxTransitionComplete;

	/// <summary>
	/// isCharacterSel and inputType are stored by OnActiveBigBox and read again by
	/// OnBigBoxComplete, after the out tweens end.
	/// </summary>
	bool isCharacterSel;
	int inputType;
	/// <summary>
	/// Held until OnBigBoxComplete so the title and Next labels change only while the title is
	/// faded out.
	/// </summary>
	string titleString;
	string nextButtonString;

	/// <summary>
	/// Bar images and value texts are assigned in Init from the SelectCharacter1 and
	/// SelectCharacter2 stat boxes and are fed by UpdateStatBar.
	/// </summary>
	Text txtP1Offense, txtP1Defense, txtP1Accuracy, txtP1OffenseValue, txtP1DefenseValue, txtP1AccuracyValue;
	Image p1Offense, p1Defense, p1Accuracy;
	Text txtP2Offense, txtP2Defense, txtP2Accuracy, txtP2OffenseValue, txtP2DefenseValue, txtP2AccuracyValue;
	Image p2Offense, p2Defense, p2Accuracy;


	/// <summary>
	/// Shown one at a time by EnableUI and all hidden by DisableUI.
	/// </summary>
	public GameObject playerSelectionUI, opponentSelectionUI, stadiumSelectionUI;

	/// <summary>
	/// Invoked by ActiveSelection after its tweens have started but before the completion handler
	/// is subscribed.
	/// </summary>
	public Action OnActiveSelectionUI;

	#region EnglishText
	public Text p1TapToSelect, p2TapToSelect, stadiumTapToSelect;
	public Text p1OffenseTitle,
				p1DefenseTitle,
				p1AccuracyTitle,
				p2OffenseTitle,
				p2DefenseTitle,
				p2AccuracyTitle,
				txtScoreSystem,
				txtPlayerTitle,
				txtOpponentTitle;
	#endregion

	void Awake()
	{
		// GameObject.Find returns null when no active object has this name, and the GetComponent
		// call on null then throws.
		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();
		// Init runs in Awake, so the lookups and labels are ready before any Start method calls
		// into this view.
		Init ();

		// The three selection panels start hidden; OnActiveBigBox shows one of them when a box
		// opens.
		DisableUI ();
	}

	// Use this for initialization
	void Start () {
		// Shows the top banner at once, with no delay.
		ActiveTopBanner (true, 0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each path is a scene hierarchy path; the object must be active when this runs or the lookup
	/// fails. The strings passed to GetText are LanguageManager keys.
	/// </summary>
	public void Init()
	{
		p1Offense = GameObject.Find ("SelectCharacter1/StatBox/ImgOffense").GetComponent<Image>();
		p1Defense = GameObject.Find ("SelectCharacter1/StatBox/ImgDefense").GetComponent<Image>();
		p1Accuracy = GameObject.Find ("SelectCharacter1/StatBox/ImgAccuracy").GetComponent<Image>();
		txtP1OffenseValue = GameObject.Find ("SelectCharacter1/StatBox/TxtOffenseValue").GetComponent<Text>();
		txtP1DefenseValue = GameObject.Find ("SelectCharacter1/StatBox/TxtDefenseValue").GetComponent<Text>();
		txtP1AccuracyValue = GameObject.Find ("SelectCharacter1/StatBox/TxtAccuracyValue").GetComponent<Text>();

		p2Offense = GameObject.Find ("SelectCharacter2/StatBox/ImgOffense").GetComponent<Image>();
		p2Defense = GameObject.Find ("SelectCharacter2/StatBox/ImgDefense").GetComponent<Image>();
		p2Accuracy = GameObject.Find ("SelectCharacter2/StatBox/ImgAccuracy").GetComponent<Image>();
		txtP2OffenseValue = GameObject.Find ("SelectCharacter2/StatBox/TxtOffenseValue").GetComponent<Text>();
		txtP2DefenseValue = GameObject.Find ("SelectCharacter2/StatBox/TxtDefenseValue").GetComponent<Text>();
		txtP2AccuracyValue = GameObject.Find ("SelectCharacter2/StatBox/TxtAccuracyValue").GetComponent<Text>();

		txtScoreSystem = GameObject.Find ("SelectStadium/TxtScoreTitle").GetComponent<Text> ();
		txtScoreSystem.text = LanguageManager.Instance.GetText("score_system");

		#region English
		p1TapToSelect = GameObject.Find ("SelectCharacter1/ImgTap/TxtTap").GetComponent<Text> ();
		p2TapToSelect = GameObject.Find ("SelectCharacter2/ImgTap/TxtTap").GetComponent<Text> ();
		stadiumTapToSelect = GameObject.Find ("SelectStadium/ImgTap/TxtTap").GetComponent<Text> ();

		p1TapToSelect.text = LanguageManager.Instance.GetText("tap_to_select");
		p2TapToSelect.text = LanguageManager.Instance.GetText("tap_to_select");
		stadiumTapToSelect.text = LanguageManager.Instance.GetText("tap_to_select");

		p1OffenseTitle = GameObject.Find ("SelectCharacter1/StatBox/TxtOffense").GetComponent<Text>();
		p1DefenseTitle = GameObject.Find ("SelectCharacter1/StatBox/TxtDefense").GetComponent<Text>();
		p1AccuracyTitle = GameObject.Find ("SelectCharacter1/StatBox/TxtAccuracy").GetComponent<Text>();

		p2OffenseTitle = GameObject.Find ("SelectCharacter2/StatBox/TxtOffense").GetComponent<Text>();
		p2DefenseTitle = GameObject.Find ("SelectCharacter2/StatBox/TxtDefense").GetComponent<Text>();
		p2AccuracyTitle = GameObject.Find ("SelectCharacter2/StatBox/TxtAccuracy").GetComponent<Text>();

		p1OffenseTitle.text = LanguageManager.Instance.GetText("offense");
		p1DefenseTitle.text = LanguageManager.Instance.GetText("defense");
		p1AccuracyTitle.text = LanguageManager.Instance.GetText("accuracy");

		p2OffenseTitle.text = LanguageManager.Instance.GetText("offense");
		p2DefenseTitle.text = LanguageManager.Instance.GetText("defense");
		p2AccuracyTitle.text = LanguageManager.Instance.GetText("accuracy");

		txtPlayerTitle = GameObject.Find ("SelectCharacter1/TxtTitle").GetComponent<Text>();
		txtOpponentTitle = GameObject.Find ("SelectCharacter2/TxtTitle").GetComponent<Text>();
		txtPlayerTitle.text = LanguageManager.Instance.GetText("player");
		txtOpponentTitle.text = LanguageManager.Instance.GetText("opponent");

		// These are the same title and Next keys as the ones OnActiveBigBox restores when a box
		// closes, so the screen returns to its first state.
		titleText.text = LanguageManager.Instance.GetText ("select_character_stadium");
		txtBack.text = LanguageManager.Instance.GetText ("back");
		txtNext.text = LanguageManager.Instance.GetText ("next");
		#endregion
	}

	/// <summary>
	/// Forwards to the currency system's top banner with the given delay in seconds.
	/// </summary>
	public void ActiveTopBanner(bool _control, float _delay)
	{
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(_control, _delay);
	}

	/// <summary>
	/// true plays SelectionIn and shows the Title; false plays SelectionOut and hides it.
	/// OnSelectionComplete runs after every started tween has reported.
	/// </summary>
	public void ActiveSelection(bool _control)
	{
		onEnable = _control;

		if (onEnable) {
			uiController.ActivateUI (true, new string[] {"SelectionIn", "Title"});
		} else {
			uiController.ActivateUI (false, new string[] {"SelectionOut", "Title"});
		}

		ActiveTopBanner (onEnable, 0);

		// Read after the ActivateUI calls, so the count includes the tweens just started.
		maxTransitionCount = uiController.CheckTotalTweening ();

		if (OnActiveSelectionUI != null)
			OnActiveSelectionUI ();
		
		// The handler later sets the delegate to null, which also removes any other subscriber.
		uiController.OnCompleteTransition += OnSelectionComplete;
	}

	/// <summary>
	/// With maxTransitionCount 3, the first two calls return early and the third runs the rest.
	/// </summary>
	public void OnSelectionComplete()
	{
		transitionCount ++;

		if (transitionCount < maxTransitionCount)
			return;
		
		// The tip box for the current game type is shown only while the scene count for the loaded
		// level is at most 1.
		if (SceneManager.GetInstance ().GetSceneCount (Application.loadedLevelName) <= 1) {
			if (DataManager.Instance.GetCurrentGameType () == GameType.SINGLE)
				TipBoxManager.Instance.ShowTipBox (SceneState.EXHIBITIONSINGLE);
			
			if (DataManager.Instance.GetCurrentGameType () == GameType.DOUBLE)
				TipBoxManager.Instance.ShowTipBox (SceneState.EXHIBITIONDOUBLE);
		}

		maxTransitionCount = 0;
		transitionCount = 0;
		uiController.OnCompleteTransition = null;

		// Records where the stadium labels are now as the start positions of their fade tweens.
		uiController.SetStartingPosition(stadiumCountry.gameObject.transform.position, new string[]{"StadiumCountryFade"});
		uiController.SetStartingPosition(stadiumName.gameObject.transform.position, new string[]{"StadiumNameFade"});

		if (OnTransitionComplete != null)
			OnTransitionComplete ();
	}

	/*
	 * 1 = Player 1
	 * 2 = Player 2
	 * 3 = Stadium
	 */
	public void OnActiveBigBox(bool _control, int _value)
	{
		
		// If _value is not 1, 2 or 3, only a log is written and these DEFAULT strings are later
		// shown as the title and Next label.
		string strTitle = "DEFAULT";
		string strNext = "DEFAULT";

		isCharacterSel = _control;
		inputType = _value;

		// When opening a box, the other boxes tween out and the matching panel is enabled; when
		// closing, only the big box tweens out and the tap hints come back.
		if (inputType == 1)
		{
			if(isCharacterSel)
			{
				EnableUI("Player");
				uiController.ActivateUI (false, new string[]{
					"Character2Out"
				});
				p1Tap.SetActive(false);
				p2Tap.SetActive(false);
				strTitle = LanguageManager.Instance.GetText("select_player");
				strNext = LanguageManager.Instance.GetText("ok");
			}
			else
			{
				uiController.ActivateUI (false, new string[]{
					"Character1BigOut"
				});
				p1Tap.SetActive(true);
				p2Tap.SetActive(true);
				strTitle = LanguageManager.Instance.GetText ("select_character_stadium");
				strNext = LanguageManager.Instance.GetText ("start");
			}
		}
		else if (inputType == 2)
		{
			if(isCharacterSel)
			{
				EnableUI("Opponent");
				uiController.ActivateUI (false, new string[]{
					"Character1Out"
				});
				p1Tap.SetActive(false);
				p2Tap.SetActive(false);
				strTitle = LanguageManager.Instance.GetText("select_player");
				strNext = LanguageManager.Instance.GetText("ok");
			}
			else
			{
				uiController.ActivateUI (false, new string[]{
					"Character2BigOut"
				});
				p1Tap.SetActive(true);
				p2Tap.SetActive(true);
				strTitle = LanguageManager.Instance.GetText ("select_character_stadium");
				strNext = LanguageManager.Instance.GetText ("start");
			}
		}
		else if (inputType == 3)
		{
			if(isCharacterSel)
			{
				EnableUI("Stadium");
				uiController.ActivateUI (false, new string[]{
					"SelectionAllOut"
				});
				stadiumTap.SetActive(false);
				strTitle = LanguageManager.Instance.GetText("selct_stadium");
				strNext = LanguageManager.Instance.GetText("ok");
			}
			else
			{
				uiController.ActivateUI (false, new string[]{
					"StadiumBigOut"
				});
				stadiumTap.SetActive(true);
				strTitle = LanguageManager.Instance.GetText ("select_character_stadium");
				strNext = LanguageManager.Instance.GetText ("start");
			}
		}
		else
		{
			Debug.Log ("Please enter appropriate input type !!!");
			Debug.Log ("1 = player 1, 2 = player 2, 3 = stadium");
		}

		// The title fades out in every case; its new text is applied in OnBigBoxComplete before it
		// fades back in.
		uiController.ActivateUI (false, new string[]
		{
			"TitleTextFade"
		});

		titleString = strTitle;
		nextButtonString = strNext;


		// This count includes the title fade started just above.
		maxTransitionCount = uiController.CheckTotalTweening ();

		uiController.OnCompleteTransition += OnBigBoxComplete;
	}

	/// <summary>
	/// Second stage: once the out tweens finish, it plays the matching in tweens, swaps the labels
	/// and fades the title back in.
	/// </summary>
	public void OnBigBoxComplete()
	{
		transitionCount ++;

		if (transitionCount < maxTransitionCount)
			return;

		maxTransitionCount = 0;
		transitionCount = 0;
		uiController.OnCompleteTransition = null;

		// Opening brings in the big box for the chosen item; closing brings back what
		// OnActiveBigBox sent out: Character2, Character1, or the whole selection.
		if (inputType == 1)
		{
			if(isCharacterSel)
			{
				uiController.ActivateUI (true, new string[]{
					"Character1BigIn"
				});
			}
			else
			{
				uiController.ActivateUI (true, new string[]{
					"Character2In"
				});
			}
		}
		else if(inputType == 2)
		{
			if(isCharacterSel)
			{
				uiController.ActivateUI (true, new string[]{
					"Character2BigIn"
				});
			}
			else
			{
				uiController.ActivateUI (true, new string[]{
					"Character1In"
				});
			}
		}
		else if(inputType == 3)
		{
			if(isCharacterSel)
			{
				uiController.ActivateUI (true, new string[]{
					"StadiumBigIn"
				});
			}
			else
			{
				uiController.ActivateUI (true, new string[]{
					"SelectionAllIn"
				});
			}
		}
		else
		{
			Debug.Log ("Please enter appropriate input type !!!");
			Debug.Log ("1 = player 1, 2 = player 2, 3 = stadium");
		}

		titleText.text = titleString;
		txtNext.text = nextButtonString;

		uiController.ActivateUI (true, new string[]
		{
			"TitleTextFade"
		});

		// Waits for one callback fewer than the tweens now running: if 4 are running,
		// OnSelectionComplete acts on the third callback.
		maxTransitionCount = (uiController.CheckTotalTweening() - 1);

		// Closing hides all three selection panels while the in tweens play.
		if (!isCharacterSel)
			DisableUI ();

		// Chains into OnSelectionComplete, which raises OnTransitionComplete at the end of the
		// whole sequence.
		uiController.OnCompleteTransition += OnSelectionComplete;
	}


	/// <summary>
	/// Only PLAYER and AI start a fade; any other PlayerType does nothing.
	/// </summary>
	public void ActiveCharacterTextFade(PlayerType _value)
	{
		if (_value == PlayerType.PLAYER)
			uiController.ActivateUI (true, new string[]{"Player1TextFade"});
		else if (_value == PlayerType.AI)
			uiController.ActivateUI (true, new string[]{"Player2TextFade"});
	}

	public void ActiveStadiumTextFade()
	{
		uiController.ActivateUI (true, new string[]{"StadiumCountryFade"});
		uiController.ActivateUI (true, new string[]{"StadiumNameFade"});
	}

	public void ActiveScoreTextFade()
	{
		uiController.ActivateUI (true, new string[]{"PointTextFade"});
	}

	/// <summary>
	/// _type 1, 2 and 3 are offense, defense and accuracy. PLAYER and COPLAYER drive the first stat
	/// box, PLAYER2, AI and COAI the second. The value goes to MeterController with the range 0 to
	/// 100.
	/// </summary>
	public void UpdateStatBar(PlayerType _p, int _type, int _value)
	{
		switch (_p) 
		{
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:

			if(_type == 1)
			{
				// The coroutine runs on this MonoBehaviour, so it stops if this object is disabled
				// or destroyed.
				StartCoroutine(MeterController.StartStatChanges(p1Offense, txtP1OffenseValue, _value, 0, 100));
			}
			else if(_type == 2)
			{
				StartCoroutine(MeterController.StartStatChanges(p1Defense, txtP1DefenseValue, _value, 0, 100));
			}
			else if(_type == 3)
			{
				StartCoroutine(MeterController.StartStatChanges(p1Accuracy, txtP1AccuracyValue, _value, 0, 100));
			}
			else
			{
				Debug.Log("SelectionView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;

		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:

			if(_type == 1)
			{
				StartCoroutine(MeterController.StartStatChanges(p2Offense, txtP2OffenseValue, _value, 0, 100));
			}
			else if(_type == 2)
			{
				StartCoroutine(MeterController.StartStatChanges(p2Defense, txtP2DefenseValue, _value, 0, 100));
			}
			else if(_type == 3)
			{
				StartCoroutine(MeterController.StartStatChanges(p2Accuracy, txtP2AccuracyValue, _value, 0, 100));
			}
			else
			{
				Debug.Log("SelectionView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;

		default:
			Debug.Log("SelectionView : Please enter appropriate player type (Player 1 or Player 2) ...");
			break;
		}
	}

	public void OnStopStatChangesCoroutine()
	{
	}

	public bool OnEnableInput {
		get {
			return onEnableInput;
		}
		set {
			onEnableInput = value;
		}
	}

	/// <summary>
	/// true brings the selection back with its title; false sends it out and shows the supershot
	/// energy title. The title text changes at once and fades back in when the tweens finish.
	/// </summary>
	public void ActiveJSShopPanel(bool _control)
	{
		// Drops earlier subscribers so callbacks still pending from another sequence do not reach
		// OnJSShopPanelComplete.
		uiController.ClearOnCompleteTrasition ();
		onEnable = _control;

		if (onEnable){
			titleText.text = LanguageManager.Instance.GetText("select_character_stadium");
			uiController.ActivateUI (true, new string[] {"SelectionIn"});
		}
		else {
			titleText.text = LanguageManager.Instance.GetText("select_supershot_energy");
			uiController.ActivateUI (false, new string[] {"SelectionOut"});
		}
		uiController.ActivateUI(false, new string[]{
			"TitleTextFade"
		});

		maxTransitionCount = uiController.CheckTotalTweening ();

		// When opening, one callback fewer is awaited: with 3 tweens running, the handler acts on
		// the second callback.
		if (onEnable)
			maxTransitionCount--;

		uiController.OnCompleteTransition += OnJSShopPanelComplete;
	}

	public void ActiveTitlePanel(bool _control)
	{
		if (_control){
			uiController.ActivateUI (true, new string[] {"Title"});
		}
		else {
			uiController.ActivateUI (false, new string[] {"Title"});
		}
	}

	public void OnJSShopPanelComplete()
	{
		transitionCount ++;

		if (transitionCount < maxTransitionCount)
			return;

		// The title faded out by ActiveJSShopPanel is faded back in only after the count is
		// reached.
		uiController.ActivateUI(true, new string[]{
			"TitleTextFade"
		});
		maxTransitionCount = 0;
		transitionCount = 0;
		uiController.OnCompleteTransition = null;

		if (OnTransitionComplete != null)
			OnTransitionComplete ();
	}

	public void DisableUI()
	{
		playerSelectionUI.SetActive (false);
		opponentSelectionUI.SetActive (false);
		stadiumSelectionUI.SetActive (false);
	}

	/// <summary>
	/// Names other than Player, Opponent and Stadium are ignored; panels already visible stay
	/// visible.
	/// </summary>
	public void EnableUI(string _item)
	{
		switch (_item) 
		{
		case "Player":playerSelectionUI.SetActive (true);
			break;

		case "Opponent":opponentSelectionUI.SetActive (true);
			break;

		case "Stadium": stadiumSelectionUI.SetActive (true);
			break;
		}
	}
}
