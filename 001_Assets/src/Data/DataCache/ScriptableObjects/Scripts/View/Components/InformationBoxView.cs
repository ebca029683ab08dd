/*
 * Drives an information board with four content panels (pre-game, post-game score, match result
 * stats and earnings) and plays its board and coin animations. Awake finds every widget by scene
 * name or path, sets up avatar capture controllers when the game type is SINGLE, and hides the
 * panels; ActiveContent then picks which panel is shown. Callers fill the panels through the
 * Update methods, and some of these read labels that earlier calls wrote (player names, game
 * count), so call order matters. Board transitions go through UIController, whose completion calls
 * OnCompleteBoardTransition, which raises OnCompleteTransition; captured avatars arrive through
 * OnCaptureComplete into UpdatePlayerAvatar.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class InformationBoxView : MonoBehaviour {
	
	/// <summary>
	/// Taken from this same GameObject in Awake; ActiveBoardScroll drives it.
	/// </summary>
	private Animator boardAnimator;
	/// <summary>
	/// Taken from the ImgCoin object; ActiveCoinAnimation drives it with starterInt.
	/// </summary>
	private Animator coinAnimator;

	private UIController uiController;
	
	private int infoType;
	
	public Action OnInfoBoardQuit;
	public Action<int> OnScrollDone;
	public Action OnCompleteTransition;
	public Action OnCompleteScroll;

	/// <summary>
	/// Content
	/// </summary>
	private Text txtGameTitle;

	#region Pre Game Display
	private GameObject preGameObj;
	private Image gameLogo;
	private Text txtGameCount;

	private Text txtGameStart;
	
	private Image p1Avatar;
	private Text txtP1Name;
	
	private Image p2Avatar;
	private Text txtP2Name;

	private GameObject coinObj;
	#endregion

	#region Post Game Display
	public GameObject postGameObj;
	public GameObject scoreBoard;
	private Image tourneyLogo;
	
	public GameObject objScoreGame1;
	public GameObject objScoreGame2;
	public GameObject objScoreGame3;

	public Image player1Flag;
	public Text player1Name;
	public Text player1Score1;
	public Text player1Score2;
	public Text player1Score3;

	public Image player2Flag;
	public Text player2Name;
	public Text player2Score1;
	public Text player2Score2;
	public Text player2Score3;

	/// <summary>
	/// Local positions for the score display, one per game: each later game shifts it 16 units left
	/// (x 32, then 16, then 0) while y stays at 119.
	/// </summary>
	readonly Vector3 game1ImgPos = new Vector3 (32, 119, 0);
	readonly Vector3 game2ImgPos = new Vector3 (16, 119, 0);
	readonly Vector3 game3ImgPos = new Vector3 (0, 119, 0);
	
	public GameObject scoredObj;
	public Text scoredText;
	public Text scoredText2;
	#endregion
	
	#region Result Display
	public GameObject resultObject;
	public Text player1StatName;
	public Text player1MatchPoint;
	public Text player1MatchDuration;
	public Text player1LongestRally;
	public Text player1SmashAttempt;	
	public Text player1NetPlay;
	public Text player1Smash;
	public Text player2StatName;
	public Text player2MatchPoint;
	public Text player2MatchDuration;
	public Text player2LongestRally;
	public Text player2SmashAttempt;	
	public Text player2NetPlay;	
	public Text player2Smash;
	
	public Text txtMatchStat;
	public Text txtMatchPlayer;
	public Text txtMatchPoint;
	public Text txtMatchDuration;
	public Text txtMatchRally;
	public Text txtSmashAttempt;
	public Text txtNetPlay;
	public Text txtSmashSpeed;
	public Text txtComfirmButton;
	#endregion
	
	#region Earn Display
	private GameObject earnedObj;
	private Text txtJSCoin;
	private Text txtJSGold;
	#endregion

	#region Unused
	private bool isScrolled;
	private bool isTap;
	#endregion

	private PlayerAvatarController avatarController1;
	private PlayerAvatarController avatarController2;
	/// <summary>
	/// Value sent to the coin animator as CoinStarter; stays 0 until SetCoinStarter is called.
	/// </summary>
	private int starterInt;

	private void Awake(){
		// Must be on the same GameObject, or boardAnimator is null and ActiveBoardScroll throws.
		boardAnimator = GetComponent<Animator> ();
		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();

		txtGameTitle = GameObject.Find("TxtGameTitle").GetComponent<Text>();

		// Avatar controllers exist only for the SINGLE game type; in other types avatarController1
		// and avatarController2 stay null, so the capture branches of UpdatePlayerName must not
		// run there.
		if(DataManager.Instance.GetCurrentGameType() == GameType.SINGLE){
			avatarController1 = GameObject.Find("PlayerAvatar1").GetComponent<PlayerAvatarController>();
			
			// Passes false only in EXHIBITION mode and true in every other mode.
			avatarController1.CreatePlayerAvatar(DataManager.Instance.GetCurrentGameMode() == GameMode.EXHIBITION ? false : true);
			// When a capture finishes, UpdatePlayerAvatar receives the sprite and shows it in the
			// pre-game panel.
			avatarController1.OnCaptureComplete += UpdatePlayerAvatar;

			if(DataManager.Instance.GetCurrentGameMode() == GameMode.ONLINE || DataManager.Instance.GetCurrentGameMode() == GameMode.LAN){
				avatarController2 = GameObject.Find("PlayerAvatar2").GetComponent<PlayerAvatarController>();
				
				avatarController2.CreatePlayerAvatar(true);
				avatarController2.OnCaptureComplete += UpdatePlayerAvatar;
			}


			// In EXHIBITION the avatar object is destroyed right after it is created, so
			// exhibition names and avatars take the direct path in UpdatePlayerName.
			if(DataManager.Instance.GetCurrentGameMode() == GameMode.EXHIBITION)Destroy(avatarController1.gameObject);
		}

		// GameObject.Find returns only active objects, so each Init method finishes its lookups
		// before it hides its own panel, and the panels must still be active in the scene when
		// Awake runs.
		InitPreUI ();
		InitPostUI ();
		InitResultUI ();
		InitEarnedUI ();
	}


	private void InitPreUI(){
		preGameObj = GameObject.Find ("ContentBox/PreGame");

		gameLogo = GameObject.Find ("GameLogo").GetComponent<Image> ();
		txtGameCount = GameObject.Find ("GameCount").GetComponent<Text> ();
		
		p1Avatar = GameObject.Find ("P1Avatar").GetComponent<Image> ();
		txtP1Name = GameObject.Find ("P1Name").GetComponent<Text> ();
		
		p2Avatar = GameObject.Find ("P2Avatar").GetComponent<Image> ();
		txtP2Name = GameObject.Find ("P2Name").GetComponent<Text> ();

		coinObj = GameObject.Find ("ImgCoin");
		coinAnimator = coinObj.GetComponent<Animator> ();
		
		preGameObj.SetActive (false);
		// P1 stays hidden until UpdatePlayerAvatar or the direct path of UpdatePlayerName turns it
		// on.
		p1Avatar.gameObject.SetActive (false);


		// In LAN and ONLINE the P2 avatar waits for a capture; in other modes it keeps its scene
		// state.
		if(DataManager.Instance.GetCurrentGameMode() == GameMode.LAN || DataManager.Instance.GetCurrentGameMode() == GameMode.ONLINE){
			p2Avatar.gameObject.SetActive (false);
		}
	}
	#region InitPostUI
	private void InitPostUI(){

		postGameObj = GameObject.Find ("ContentBox/PostGame");
		scoredObj = GameObject.Find ("ContentBox/PostGame/ScoreDisplay");
		
		objScoreGame1 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/ImgScoreGame1");
		objScoreGame2 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/ImgScoreGame2");
		objScoreGame3 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/ImgScoreGame3");

		tourneyLogo = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/TournamentLogo").GetComponent<Image>();
		player1Flag = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player1Flag").GetComponent<Image>();
		player1Name = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player1Name").GetComponent<Text>();

		player1Score1 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player1Score1").GetComponent<Text>();
		player1Score2 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player1Score2").GetComponent<Text>();
		player1Score3 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player1Score3").GetComponent<Text>();

		player2Flag = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player2Flag").GetComponent<Image>();
		player2Name = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player2Name").GetComponent<Text>();

		player2Score1 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player2Score1").GetComponent<Text>();
		player2Score2 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player2Score2").GetComponent<Text>();
		player2Score3 = GameObject.Find ("ContentBox/PostGame/ScoreDisplay/Player2Score3").GetComponent<Text>();

		scoredText = GameObject.Find ("ContentBox/PostGame/GameEnd").GetComponent<Text>();
		scoredText2 = GameObject.Find ("ContentBox/PostGame/TxtWinner").GetComponent<Text>();


		//Disable all objs
		objScoreGame1.gameObject.SetActive (false);
		objScoreGame2.gameObject.SetActive (false);
		objScoreGame3.gameObject.SetActive (false);

		player1Score1.gameObject.SetActive (false);
		player1Score2.gameObject.SetActive (false);
		player1Score3.gameObject.SetActive (false);

		player2Score1.gameObject.SetActive (false);
		player2Score2.gameObject.SetActive (false);
		player2Score3.gameObject.SetActive (false);

		postGameObj.SetActive (false);
	}
	#endregion
	private void InitResultUI(){
		
		resultObject = GameObject.Find ("ContentBox/Result");
		player1StatName = GameObject.Find ("ContentBox/Result/Player1Stat/TxtPlayer1Name").GetComponent<Text> ();
		player1MatchPoint = GameObject.Find ("ContentBox/Result/Player1Stat/TxtPlayer1MatchPoint").GetComponent<Text> ();
		player1MatchDuration = GameObject.Find ("ContentBox/Result/Player1Stat/TxtPlayer1MatchDuration").GetComponent<Text> ();
		player1LongestRally = GameObject.Find ("ContentBox/Result/Player1Stat/TxtPlayer1LongestRally").GetComponent<Text> ();
		player1SmashAttempt = GameObject.Find ("ContentBox/Result/Player1Stat/TxtPlayer1SmashAttempt").GetComponent<Text> ();
		player1NetPlay = GameObject.Find ("ContentBox/Result/Player1Stat/TxtPlayer1NetPlay").GetComponent<Text> ();
		player1Smash = GameObject.Find ("ContentBox/Result/Player1Stat/TxtPlayer1SmashSpeed").GetComponent<Text> ();
		
		player2StatName = GameObject.Find ("ContentBox/Result/Player2Stat/TxtPlayer2Name").GetComponent<Text> ();
		player2MatchPoint = GameObject.Find ("ContentBox/Result/Player2Stat/TxtPlayer2MatchPoint").GetComponent<Text> ();
		player2MatchDuration = GameObject.Find ("ContentBox/Result/Player2Stat/TxtPlayer2MatchDuration").GetComponent<Text> ();
		player2LongestRally = GameObject.Find ("ContentBox/Result/Player2Stat/TxtPlayer2LongestRally").GetComponent<Text> ();
		player2SmashAttempt = GameObject.Find ("ContentBox/Result/Player2Stat/TxtPlayer2SmashAttempt").GetComponent<Text> ();
		player2NetPlay = GameObject.Find ("ContentBox/Result/Player2Stat/TxtPlayer2NetPlay").GetComponent<Text> ();
		player2Smash =  GameObject.Find ("ContentBox/Result/Player2Stat/TxtPlayer2SmashSpeed").GetComponent<Text> ();

		//TEXT NAME matching language
		txtComfirmButton = GameObject.Find ("InfoButton/TxtOk").GetComponent<Text> ();

		txtComfirmButton.text = LanguageManager.Instance.GetText ("ok");
		txtMatchStat.text = LanguageManager.Instance.GetText("match_statistic");
		txtMatchPoint.text = LanguageManager.Instance.GetText("match_point");
		txtMatchDuration.text = LanguageManager.Instance.GetText("match_duration");
		txtMatchRally.text = LanguageManager.Instance.GetText("longest_rally");
		txtSmashAttempt.text = LanguageManager.Instance.GetText("smash_attempt");
		txtSmashSpeed.text = LanguageManager.Instance.GetText("smash_speed");
		txtNetPlay.text = LanguageManager.Instance.GetText("net_play");

	}
	
	private void InitEarnedUI(){
		
		earnedObj = GameObject.Find ("ContentBox/Earned");
		// transform.Find also searches inactive children, so these lookups work even if the Earned
		// panel is hidden.
		txtJSCoin = earnedObj.transform.Find ("TxtJSCoinAmount").GetComponent<Text> ();
		txtJSGold = earnedObj.transform.Find ("TxtJSGoldAmount").GetComponent<Text> ();
		
		earnedObj.SetActive (false);
	}


	// Use this for initialization
	void Start () {
	}

	public void UpdateGameTitle(string _titleName){
		txtGameTitle.text = _titleName;
	}

	/// <summary>
	/// Reached through OnCaptureComplete from either avatar controller; any other player type only
	/// logs and changes nothing.
	/// </summary>
	public void UpdatePlayerAvatar(PlayerType _type, Sprite _avatar){
		
		switch (_type) {
		case PlayerType.PLAYER:
			p1Avatar.gameObject.SetActive(true);
			p1Avatar.sprite = _avatar;
			break;
			
		case PlayerType.PLAYER2:

			p2Avatar.gameObject.SetActive(true);
			p2Avatar.sprite = _avatar;
			break;
			
		default:
			Debug.Log ("NotificationBox : Player name update, use only PLAYER or PLAYER2");
			break;
		}
	}

	/// <summary>
	/// In TOURNAMENT, ONLINE and LAN the name is set now and the avatar arrives later:
	/// GetCapturedSprite is asked to capture the avatar's parent object, and the result comes back
	/// through UpdatePlayerAvatar. In other modes the given sprite is shown at once.
	/// </summary>
	public void UpdatePlayerName(PlayerType _type, string _name, Sprite _avatar){
		
		switch (_type) {
		case PlayerType.PLAYER:
			if(DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT || DataManager.Instance.GetCurrentGameMode() == GameMode.ONLINE || DataManager.Instance.GetCurrentGameMode() == GameMode.LAN){
				txtP1Name.text = _name;
				// Needs avatarController1, which Awake creates only for the SINGLE game type.
				avatarController1.GetCapturedSprite(p1Avatar.transform.parent.gameObject, 30);
				
			} else {
				p1Avatar.gameObject.SetActive(true);
				txtP1Name.text = _name;
				p1Avatar.sprite = _avatar;
			}
			
			
			break;
			
		case PlayerType.PLAYER2:
			
			if(DataManager.Instance.GetCurrentGameMode() == GameMode.ONLINE || DataManager.Instance.GetCurrentGameMode() == GameMode.LAN){
				txtP2Name.text = _name;
				// Needs avatarController2, which Awake creates only in ONLINE or LAN under the
				// SINGLE game type.
				avatarController2.GetCapturedSprite(p2Avatar.transform.parent.gameObject, 30);
			} else {
				txtP2Name.text = _name;
				p2Avatar.sprite = _avatar;
			}
			
			// Runs after either branch, so the given sprite ends up on P2 whatever the mode.
			txtP2Name.text = _name;
			p2Avatar.sprite = _avatar;
			
			break;
			
		default:
			Debug.Log ("NotificationBox : Player name update, use only PLAYER or PLAYER2");
			break;
		}
	}

	/// <summary>
	/// Takes a zero-based index and shows it one-based: 0 becomes the localized match_game text
	/// followed by " 1". UpdatePostGameBoard later copies this label.
	/// </summary>
	public void UpdateGameDetail(int _gameCount){
		_gameCount++;
		txtGameCount.text = LanguageManager.Instance.GetText ("match_game") + " " + _gameCount;
	}

	public void UpdateGameLogo(Sprite _sprite){
		gameLogo.sprite = _sprite;
		// The same sprite serves as the pre-game logo and the post-game tournament logo.
		tourneyLogo.sprite = _sprite;
	}

	public void ShowInfoButton(bool _control){
		uiController.ActivateUI (_control, "InfoButton");
	}
	
	public void ActiveCoinAnimation(){
		coinAnimator.SetTrigger ("CoinTrigger");
		// Call SetCoinStarter first; otherwise the animator receives 0.
		coinAnimator.SetInteger ("CoinStarter", starterInt);
	}

	public void SetCoinStarter(int _starter){
		starterInt = _starter;
	}

	public void UpdateFlag (Sprite _p1, Sprite _p2){
		player1Flag.sprite = _p1;
		player2Flag.sprite = _p2;
	}

	public void UpdatePlayerName (string _p1, string _p2){
		player1Name.text = _p1;
		player2Name.text = _p2;
	}

	/// <summary>
	/// Only 1, 2 or 3 change anything. Earlier game images are never hidden, so after game 2 both
	/// images 1 and 2 are active and the display sits at x 16.
	/// </summary>
	public void UpdateScoreImage(int _gameCount){

		if (_gameCount == 1) {
			objScoreGame1.SetActive(true);
			scoredObj.transform.localPosition = game1ImgPos;

		} if (_gameCount == 2) {
			objScoreGame2.SetActive(true);
			scoredObj.transform.localPosition = game2ImgPos;

		} if (_gameCount == 3) {
			objScoreGame3.SetActive(true);
			scoredObj.transform.localPosition = game3ImgPos;
		}
	}

	/// <summary>
	/// _p must be 1 or 2 and _gameCount 1 to 3; other values still move the score image but write
	/// no score. Example: (2, 11, 3) shows image 3, moves the display to x 0 and sets player2Score3
	/// to "11".
	/// </summary>
	public void UpdatePlayerScore(int _p, int _score, int _gameCount = 1){
		UpdateScoreImage (_gameCount);

		if (_p == 1) {
			if(_gameCount == 1){
				UpdateScore(player1Score1, _score);
			} if(_gameCount == 2){
				UpdateScore(player1Score2, _score);
			} if(_gameCount == 3){
				UpdateScore(player1Score3, _score);
			}
		}

		if (_p == 2) {
			if(_gameCount == 1){
				UpdateScore(player2Score1, _score);
			} if(_gameCount == 2){
				UpdateScore(player2Score2, _score);
			} if(_gameCount == 3){
				UpdateScore(player2Score3, _score);
			}
		}
	}

	/// <summary>
	/// The label is turned on the first time a score is written to it and stays on.
	/// </summary>
	public void UpdateScore(Text text, int _score){
		if (!text.gameObject.activeInHierarchy) {
			text.gameObject.SetActive (true);
		}

		text.text = _score.ToString ();
	}

	/// <summary>
	/// The header copies the game count label, so UpdateGameDetail must run first. The winner line
	/// uses the post-game name labels; equal scores leave it as it was.
	/// </summary>
	public void UpdatePostGameBoard(int _p1Score, int _p2Score){
		
		scoredText.text = txtGameCount.text;

		if(_p1Score > _p2Score){
			scoredText2.text = player1Name.text + " Won!";
		}
		
		if(_p2Score > _p1Score){
			scoredText2.text = player2Name.text + " Won!";
		}
	}

	/// <summary>
	/// Stat names are copied from the post-game name labels, so UpdatePlayerName(string, string)
	/// must run first. Both sides show the same match duration, and the confirm button switches
	/// from ok to done.
	/// </summary>
	public void UpdateResult(GameData _data){
		
		player1StatName.text = player1Name.text;
		player1MatchPoint.text = _data.player.WinningCount.ToString();
		player1MatchDuration.text = _data.MatchDuration;
		player1LongestRally.text = _data.player.stat.RallyCount.ToString();
		player1SmashAttempt.text = _data.player.stat.SmashAttempt.ToString();
		player1Smash.text = _data.player.stat.SmashSpeed.ToString() + "km/h";
		player1NetPlay.text = _data.player.stat.NetPlay.ToString();
		
		player2StatName.text = player2Name.text;
		player2MatchPoint.text = _data.opponent.WinningCount.ToString();
		player2MatchDuration.text = _data.MatchDuration;
		player2LongestRally.text = _data.opponent.stat.RallyCount.ToString();
		player2SmashAttempt.text = _data.opponent.stat.SmashAttempt.ToString();
		player2Smash.text = _data.opponent.stat.SmashSpeed.ToString() + "km/h";
		player2NetPlay.text = _data.opponent.stat.NetPlay.ToString();

		txtComfirmButton.text = LanguageManager.Instance.GetText ("done");
	}

	public void UpdateEarned(int coin, int gold){
		txtJSCoin.text = coin.ToString ();
		txtJSGold.text = gold.ToString ();
	}
	
	/// <summary>
	/// Every call registers OnCompleteBoardTransition with the UIController again;
	/// OnCompleteBoardTransition clears those registrations before raising the event.
	/// </summary>
	public void ActiveBoardTransition(bool _control){
		
		if (_control) uiController.ActivateUI (_control, "InfoBoardIn");
		else uiController.ActivateUI (_control, "InfoBoardOut");
		
		uiController.AddOnCompleteTransition (OnCompleteBoardTransition);
		
	}
	
	public void ActiveBoardScroll(){
		boardAnimator.SetTrigger ("StartTransition");
	}
	
	public void OnCompleteBoardTransition(){
		
		// Clears the registrations on uiController before raising OnCompleteTransition.
		uiController.ClearOnCompleteTrasition ();
		
		if (OnCompleteTransition != null) {
			OnCompleteTransition();
		}
	}
	
	/// <summary>
	/// Nothing in this class calls this method; it only relays to OnCompleteScroll, and does
	/// nothing when no handler is attached.
	/// </summary>
	public void OnCompleteBoardScroll(){
		
		if (OnCompleteScroll != null) {
			OnCompleteScroll();
		}
	}

	/// <summary>
	/// Hides all four panels, then shows one: 1 is pre-game with the coin, 2 post-game, 3 pre-game
	/// without the coin, 4 result, 5 earnings. Any other value leaves every panel hidden.
	/// </summary>
	public void ActiveContent(int _type){
		if (preGameObj.activeInHierarchy)preGameObj.SetActive (false);
		if (postGameObj.activeInHierarchy)postGameObj.SetActive (false);
		if (resultObject.activeInHierarchy)resultObject.SetActive (false);
		if (earnedObj.activeInHierarchy)earnedObj.SetActive (false);

		switch (_type) {
		case 1:
			preGameObj.SetActive (true);
			coinObj.SetActive(true);
			break;
		case 2:
			postGameObj.SetActive (true);
			break;
		case 3:
			preGameObj.SetActive (true);
			coinObj.SetActive(false);
			break;
		case 4:
			resultObject.SetActive (true);
			break;
		case 5:
			earnedObj.SetActive (true);
			break;
		default:
			break;
		}
	}
}
