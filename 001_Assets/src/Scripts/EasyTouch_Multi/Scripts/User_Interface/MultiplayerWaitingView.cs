/*
 * Drives a two-player waiting screen. Awake finds the UIController and UIAudio objects by name,
 * then Init binds the labels, stat bars and ready markers by scene path, fills the labels with
 * localized text, and hides the avatars, ready markers and waiting text. Start plays the intro
 * transition through ActiveViewUI. When that transition finishes, control reaches
 * TransitionComplete and then the public OnCompleteTransition callback. Outside code then calls
 * the other public methods to show avatars, win/loss records, animated stat bars and button
 * states. A PlayerType argument chooses the slot: in the stat and score methods COPLAYER goes with
 * player one, and AI and COAI go with player two.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerWaitingView : MonoBehaviour
{
	/// <summary>
	/// Invoked from TransitionComplete after the UI controller reports that a transition started by
	/// ActiveViewUI has finished; it may be left null.
	/// </summary>
	public System.Action OnCompleteTransition;
	
	public Button backButton, nextButton;
	private Text txtNext, txtBack, txtWaiting;

	public Button stadiumBackButton, stadiumNextButton;
	public Text waitingRoomTitle;

	// p1
	public Image p1Image;
	public Text p1Status;
	public Text p1Name;
	public Text p1WinLose;
	
	// p2
	public Image p2Image;
	public Text p2Status;
	public Text p2Name;
	public Text p2WinLose;

	public Text matchType;
	public Text score;
	public Text stadiumCountry;
	public Text stadiumName;
	public Image stadiumSprite;

	// Stat
	private Text txtP1Offense, txtP1Defense, txtP1Accuracy;
	private Text txtP1OffenseValue, txtP1DefenseValue, txtP1AccuracyValue;
	private Image p1Offense, p1Defense, p1Accuracy;

	private Text txtP2Offense, txtP2Defense, txtP2Accuracy;
	private Text txtP2OffenseValue, txtP2DefenseValue, txtP2AccuracyValue;
	private Image p2Offense, p2Defense, p2Accuracy;

	private GameObject p1Ready, p2Ready;
	private UIController uiController;
	private UIAudio uiAudio;

	public GameObject p1ImageObj, p2ImageObj;
	public Text txtPlayer1, txtPlayer2;
	public Text txtP1Ready, txtP2Ready;
	public Text txtScoreSystem;

	/// <summary>
	/// GameObject.Find returns null for a missing object, and GetComponent on that null throws.
	/// Init runs here so every field is bound before Start calls ActiveViewUI.
	/// </summary>
	void Awake ()
	{
		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();
		uiAudio = GameObject.Find ("UIAudio").GetComponent<UIAudio> ();
		Init ();
	}

	void Start ()
	{
		ActiveViewUI (true);
	}

	/// <summary>
	/// GameObject.Find only returns active objects, so every path here must be active when Init
	/// runs. It also overwrites the Inspector values of public fields such as p1Image, p1ImageObj,
	/// txtPlayer1 and txtScoreSystem, but waitingRoomTitle must still be assigned in the Inspector.
	/// </summary>
	public void Init ()
	{
		p1ImageObj = GameObject.Find ("SelectCharacter1");
		p1Image = GameObject.Find ("SelectCharacter1/Image").GetComponent<Image> ();
		p1Offense = GameObject.Find ("SelectCharacter1/StatBox/ImgOffense").GetComponent<Image> ();
		p1Defense = GameObject.Find ("SelectCharacter1/StatBox/ImgDefense").GetComponent<Image> ();
		p1Accuracy = GameObject.Find ("SelectCharacter1/StatBox/ImgAccuracy").GetComponent<Image> ();
		txtP1OffenseValue = GameObject.Find ("SelectCharacter1/StatBox/TxtOffenseValue").GetComponent<Text> ();
		txtP1DefenseValue = GameObject.Find ("SelectCharacter1/StatBox/TxtDefenseValue").GetComponent<Text> ();
		txtP1AccuracyValue = GameObject.Find ("SelectCharacter1/StatBox/TxtAccuracyValue").GetComponent<Text> ();
		txtP1Offense = GameObject.Find ("SelectCharacter1/StatBox/TxtOffense").GetComponent<Text> ();
		txtP1Defense = GameObject.Find ("SelectCharacter1/StatBox/TxtDefense").GetComponent<Text> ();
		txtP1Accuracy = GameObject.Find ("SelectCharacter1/StatBox/TxtAccuracy").GetComponent<Text> ();

		p2ImageObj = GameObject.Find ("SelectCharacter2");
		p2Image = GameObject.Find ("SelectCharacter2/Image").GetComponent<Image> ();
		p2Offense = GameObject.Find ("SelectCharacter2/StatBox/ImgOffense").GetComponent<Image> ();
		p2Defense = GameObject.Find ("SelectCharacter2/StatBox/ImgDefense").GetComponent<Image> ();
		p2Accuracy = GameObject.Find ("SelectCharacter2/StatBox/ImgAccuracy").GetComponent<Image> ();
		txtP2OffenseValue = GameObject.Find ("SelectCharacter2/StatBox/TxtOffenseValue").GetComponent<Text> ();
		txtP2DefenseValue = GameObject.Find ("SelectCharacter2/StatBox/TxtDefenseValue").GetComponent<Text> ();
		txtP2AccuracyValue = GameObject.Find ("SelectCharacter2/StatBox/TxtAccuracyValue").GetComponent<Text> ();
		txtP2Offense = GameObject.Find ("SelectCharacter2/StatBox/TxtOffense").GetComponent<Text> ();
		txtP2Defense = GameObject.Find ("SelectCharacter2/StatBox/TxtDefense").GetComponent<Text> ();
		txtP2Accuracy = GameObject.Find ("SelectCharacter2/StatBox/TxtAccuracy").GetComponent<Text> ();

		p1Ready = GameObject.Find ("SelectCharacter1/ImgTap");
		p2Ready = GameObject.Find ("SelectCharacter2/ImgTap");

		txtNext = GameObject.Find ("TitleBanner/TxtNext").GetComponent<Text> ();
		txtBack = GameObject.Find ("TitleBanner/TxtBack").GetComponent<Text> ();
		txtWaiting = GameObject.Find ("TitleBanner/TxtWaiting").GetComponent<Text> ();

		txtScoreSystem = GameObject.Find ("SelectStadium/TxtScoreTitle").GetComponent<Text> ();
		txtPlayer1 = GameObject.Find ("SelectCharacter1/TxtTitle").GetComponent<Text> ();
		txtPlayer2 = GameObject.Find ("SelectCharacter2/TxtTitle").GetComponent<Text> ();
		// FindChild searches only direct children, so each TxtTap label must sit immediately under
		// its ImgTap object. It is read here while that parent is still active.
		txtP1Ready = p1Ready.transform.FindChild ("TxtTap").gameObject.GetComponent<Text> ();
		txtP2Ready = p2Ready.transform.FindChild ("TxtTap").gameObject.GetComponent<Text> ();

		// The next-button label starts with the "ready" text. SetButtonStart can replace it later.
		txtNext.text = LanguageManager.Instance.GetText ("ready");
		txtBack.text = LanguageManager.Instance.GetText ("back");
		txtWaiting.text = LanguageManager.Instance.GetText ("waiting");
		waitingRoomTitle.text = LanguageManager.Instance.GetText ("multiplayer");

		txtScoreSystem.text = LanguageManager.Instance.GetText ("score_system");
		txtP1Ready.text = LanguageManager.Instance.GetText ("ready");
		txtP2Ready.text = LanguageManager.Instance.GetText ("ready");
		txtPlayer1.text = LanguageManager.Instance.GetText ("player_1");
		txtPlayer2.text = LanguageManager.Instance.GetText ("player_2");
		txtP1Offense.text = LanguageManager.Instance.GetText ("offense");
		txtP1Defense.text = LanguageManager.Instance.GetText ("defense");
		txtP1Accuracy.text = LanguageManager.Instance.GetText ("accuracy");
		txtP2Offense.text = LanguageManager.Instance.GetText ("offense");
		txtP2Defense.text = LanguageManager.Instance.GetText ("defense");
		txtP2Accuracy.text = LanguageManager.Instance.GetText ("accuracy");

		// The objects are hidden only after all lookups, because GameObject.Find would not find
		// them once inactive.
		ActiveWaitingText (false);

		p1Image.gameObject.SetActive (false);
		p2Image.gameObject.SetActive (false);

		p1Ready.SetActive (false);
		p2Ready.SetActive (false);
  }

	void Update ()
	{

	}

	/// <summary>
	/// Plays the transition sound and toggles the "Title" group. It then shows "SelectionIn" when
	/// activating or hides "SelectionOut" when deactivating. Finally it registers
	/// TransitionComplete so the end of the transition reaches OnCompleteTransition.
	/// </summary>
	public void ActiveViewUI (bool _active)
	{
		uiAudio.OnUITransition ();
		uiController.ActivateUI (_active, "Title");
		if (_active) {
			uiController.ActivateUI (true, "SelectionIn");
		} else {
			uiController.ActivateUI (false, "SelectionOut");
		}

		uiController.AddOnCompleteTransition (TransitionComplete);
	}

	public void TransitionComplete ()
	{
		// Registrations are cleared before the callback runs. A new registration made by the
		// callback, for example through another ActiveViewUI call, is therefore kept for the next
		// transition.
		uiController.ClearOnCompleteTrasition ();
		if (OnCompleteTransition != null) {
			OnCompleteTransition.Invoke ();
		}
	}

	public void ActiveStadiumButton (bool _active)
	{
		stadiumBackButton.gameObject.SetActive (_active);
		stadiumNextButton.gameObject.SetActive (_active);
	}

	/// <summary>
	/// The label is a separate object from the button, so both are toggled together.
	/// </summary>
	public void ActiveNextButton (bool _active)
	{
		nextButton.gameObject.SetActive (_active);
		txtNext.gameObject.SetActive (_active);
	}

	/// <summary>
	/// Only PLAYER and PLAYER2 have ready markers. Any other type does nothing.
	/// </summary>
	public void ActiveReadyTap(PlayerType _p, bool _active)
	{
		switch (_p) 
		{
		case PlayerType.PLAYER:
			p1Ready.SetActive (_active);
			break;
		case PlayerType.PLAYER2:
			p2Ready.SetActive (_active);
			break;
		}
	}

	public void ActiveWaitingText (bool _active)
	{
		txtWaiting.gameObject.SetActive (_active);
	}

	/// <summary>
	/// _type 1, 2 and 3 select offense, defense and accuracy. Each call animates the bar and its
	/// value text from 0 up to _value on a 0–100 scale, using a coroutine on this component. For
	/// example, UpdateStatBar(PlayerType.AI, 2, 75) animates player two's defense from 0 to 75. Any
	/// other _type or player type only logs a message.
	/// </summary>
	public void UpdateStatBar (PlayerType _p, int _type, int _value)
	{
		switch (_p) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			if (_type == 1) {
				StartCoroutine (MeterController.StartStatChangesFrom (p1Offense, txtP1OffenseValue, 0, _value, 0, 100));
			} else if (_type == 2) {
				StartCoroutine (MeterController.StartStatChangesFrom (p1Defense, txtP1DefenseValue, 0, _value, 0, 100));
			} else if (_type == 3) {
				StartCoroutine (MeterController.StartStatChangesFrom (p1Accuracy, txtP1AccuracyValue, 0, _value, 0, 100));
			} else {
				Debug.Log ("MultiplayerWaitingView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			if (_type == 1) {
				StartCoroutine (MeterController.StartStatChangesFrom (p2Offense, txtP2OffenseValue, 0, _value, 0, 100));
			} else if (_type == 2) {
				StartCoroutine (MeterController.StartStatChangesFrom (p2Defense, txtP2DefenseValue, 0, _value, 0, 100));
			} else if (_type == 3) {
				StartCoroutine (MeterController.StartStatChangesFrom (p2Accuracy, txtP2AccuracyValue, 0, _value, 0, 100));
			} else {
				Debug.Log ("MultiplayerWaitingView : Please enter appropriate stat type (1 = Offense 2 = Defense 3 = accuracy) ...");
			}
			break;
		default:
			Debug.Log ("MultiplayerWaitingView : Please enter appropriate player type (Player 1 or Player 2) ...");
			break;
		}
	}

	/// <summary>
	/// Writes the record in the form "W 3 / L 1". The {0:0} format rounds a fractional value to a
	/// whole number.
	/// </summary>
	public void UpdateScore (PlayerType _type, CharacterData _data)
	{
		switch (_type) 
		{
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			p1WinLose.text = string.Format ("W {0:0} / L {1:0}", _data.multiplayerWin, _data.multiplayerLose);
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			p2WinLose.text = string.Format ("W {0:0} / L {1:0}", _data.multiplayerWin, _data.multiplayerLose);
			break;
		default:
			Debug.Log ("MultiplayerWaitingView : Please enter appropriate player type (Player 1 or Player 2) ...");
			break;
		}
	}

	/// <summary>
	/// PLAYER or PLAYER2 clears that slot's name, record and avatar. For every type, all three stat
	/// bars are then animated toward zero. With COPLAYER, AI or COAI the labels stay as they are,
	/// but UpdateStatBar still zeroes the slot it maps that type to.
	/// </summary>
	public void WipeP2Data (PlayerType _p)
	{
		if (_p == PlayerType.PLAYER) {
			p1Name.text = string.Empty;
			p1WinLose.text = "W 0 L 0";
			p1Image.gameObject.SetActive (false);
		} else if (_p == PlayerType.PLAYER2) {
			p2Name.text = string.Empty;
			p2WinLose.text = "W 0 L 0";
			p2Image.gameObject.SetActive (false);
		}
		UpdateStatBar (_p, 1, 0);
		UpdateStatBar (_p, 2, 0);
		UpdateStatBar (_p, 3, 0);
	}

	/// <summary>
	/// Replaces the "ready" text that Init put on the next-button label. Called with no argument,
	/// it uses the default text.
	/// </summary>
	public void SetButtonStart (string _text = "Start")
	{
		txtNext.text = _text;
	}

	/// <summary>
	/// Makes the avatar visible again after Init or WipeP2Data hid it. Types other than PLAYER and
	/// PLAYER2 are ignored.
	/// </summary>
	public void UpdateAvatarImage (PlayerType _p, Sprite _s)
	{
		switch (_p) 
		{
		case PlayerType.PLAYER:
			p1Image.gameObject.SetActive (true);
			p1Image.sprite = _s;
			break;
		case PlayerType.PLAYER2:
			p2Image.gameObject.SetActive (true);
			p2Image.sprite = _s;
			break;
		}
	}
}
