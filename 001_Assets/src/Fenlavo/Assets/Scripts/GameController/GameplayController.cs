/*
 * Abstract base for a rally controller in a shuttlecock game: subclasses supply players, camera,
 * serve rules and debug input through the abstract hooks, and this class runs the shared rally
 * flow. Setup runs in order: InitializePreData finds the scene objects, Initialize sets up the
 * ball, camera and court checker, then StartGame asks the subclass to pick a server and calls
 * ResetGame. During a rally, hit, ground, net and under-net events from the input and ball
 * components lead to OnBallHit, OnTouchGround, OnHitNet or OnBallCrossUnderNet. The end-of-rally
 * paths pass through OnSyncRoundOver into RoundOver and its coroutine, which finally raises
 * OnRoundOver. currentHitter, currentSender, currentStarter and the isServe, isServing and
 * isWaitingtoStart flags are the state these paths share.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class GameplayController : MonoBehaviour 
{	
	/// <summary>
	/// Raised with the winner at the end of RoundOverAnimation, and with PLAYER on every ground
	/// touch in the tutorial.
	/// </summary>
	public Action<PlayerType> OnRoundOver;
	public Action OnBallTouchOutside;
	public Action OnPauseGame;
	public Action OnResumeGame;
	public Action OnBallTouchGround;
	public Action OnSmashing;
	public Action OnHitBall;
	public Action OnBallHitNet;
	public Action OnPlayCinematics;
	public Action<PlayerType> OnServe;
	public Action<PlayerType> OnShortServe;
	public Action<PlayerType, PlayerType, Ball.MovementType, int> OnUpdatePlayerStats;
	public Action<PlayerType> OnUpdateSupershotCount;
	public Action<int> OnUpdateAnalytics;
	/// <summary>
	/// Called by RoundOver, and its return value becomes isScoreUpdated; with several subscribers,
	/// C# keeps only the last one's return value.
	/// </summary>
	public NewDelegate<bool, PlayerType> OnCallUpdateScore;

	/// <summary>
	/// Sign constants used by GetNewSmashingPos to keep a target on its side of the net.
	/// </summary>
	protected readonly int positiveSign = 1;
	protected readonly int negativeSign = -1;

	/// <summary>
	/// Whoever wins when the ball hits the net, passes under it, or lands where CheckOutSide
	/// returns false; ResetCurrentStarter sets it to the starter.
	/// </summary>
	protected PlayerType currentHitter;
	/// <summary>
	/// Whoever wins when CheckOutSide returns true; SwapAreaChecker compares it with the starter to
	/// detect the end of the serve phase.
	/// </summary>
	protected PlayerType currentSender;
	/// <summary>
	/// Set by ResetGame and by subclasses, and set to NONE by SwapAreaChecker once the serve is
	/// returned.
	/// </summary>
	protected PlayerType currentStarter;
	/// <summary>
	/// Captured in OnServeShuttlecock and reported with every hit through OnUpdatePlayerStats.
	/// </summary>
	private PlayerType thisRoundStarter;
	protected PlayerType currentOpponent;

	/// <summary>
	/// Half-width, along z, of the band around the net where a serve target counts as short in
	/// CheckShortServe.
	/// </summary>
	private float serveOffset = 2.0f;
	private float dropshotOffset = 2.6f;
	private float netshotOffset = 2.5f;
	private float smashOffset = 3.0f;
	private float frontFieldDistance = 1.5f;
	private float midFieldDistance = 5.0f;
	private float backFieldDistance = 6.9f;
	private string continueText = "Press any key to continue !!!";
	protected float movementOffset = 0.25f;
	/// <summary>
	/// The net's half-depth along z, read from the net bound in Initialize and added to the net
	/// clearance in SetTargetPositon.
	/// </summary>
	private float netOffset;
	private float rightFieldOffset;
	private float leftFieldOffset;
	private Bounds netBounds;

	protected GameObject ball;
	protected GameObject marker;
	protected GameObject stadium;

	protected Ball ballScript;
	/// <summary>
	/// Compared with the launch position in OnBallHit to pick a loud or soft hit sound.
	/// </summary>
	protected Vector3 currentTargetPosition;
	protected Vector3 ballLaunchPosition;
	private Vector3 sparkInitPosition;
	protected Ball.MovementType currentMovementType;

	private bool isMultiplayer;
	private bool isGamePause;
	private bool isGameRunning;
	/// <summary>
	/// Guard that lets only one rally-ending event count: StartGame and the ground, net and
	/// under-net handlers set it, and only ResetGame clears it.
	/// </summary>
	private bool isWaitingtoStart;
	private bool isGameReady;
	private bool isAlreadyHit;
	/// <summary>
	/// Stops RoundOver from scoring twice in one rally; ResetGame clears it.
	/// </summary>
	private bool isScoreUpdated;

	/// <summary>
	/// While true, OnPreTouchGround ignores ground contact; a super shot sets it, and OnBallHit and
	/// ResetGame clear it.
	/// </summary>
	protected bool isIgnoreTouchGround;
	/// <summary>
	/// isServe covers the whole serve phase until the serve is returned (see SwapAreaChecker),
	/// while isServing covers only the time before the shuttle leaves the racket and is cleared in
	/// OnServeShuttlecock.
	/// </summary>
	protected bool isServe;
	protected bool isServing;
	protected bool isSuperShot;
	protected bool isReturnSuperShot;
	protected bool isAlreadyServe;
	protected bool isCanSmash;
	protected bool isSmashing;
	protected bool isBothReady;
	protected bool isTaptoStart;

	/// <summary>
	/// Time scale saved by PauseGame so ResumeGame restores any slow motion that was active instead
	/// of forcing 1.
	/// </summary>
	private float lastTimeScale;

	protected InputController inputHandler;
	protected InputController.SwipeType currentSwipeType;
	protected List<InputController.SwipeData> currentSwipeData;
	protected GameType currentGameType;
	protected GameMode currentGameMode;

	protected PlayerType thisPlayer;
	protected AreaCheckerController areaCheckerHandler;
	protected ServeSide servingSide;
	protected SuperShot superShot;

	protected float staminaDecrementValue;

	protected InGameView inGameView;
	protected UIController uiController;
	protected GameObject nameFrame;
	protected GameObject serveIndicator;
	protected GameObject playerIndicator;
	protected InGameAudio audioHandler;
	protected AudienceController audienceHandler;

	protected bool isTaptoMove;
	protected bool isAssist;

	private LinemanController lineman;

	protected Indication smashGuide;
	protected Indication supershotGuide;

	#region Abstract Class
	public abstract void InitPlayer(GameObject _charModel, 
	                                CharacterData _charData, 
	                                PlayerType _playerType);
	public abstract void InitCamera();
	public abstract void InitEventListener();
	public abstract void TouchGroundAnim();
	public abstract void RoundOverAnim(PlayerType _winner);
	public abstract void CheckPlayerServe(PlayerType _type, 
	                                      bool _firstRound, 
	                                      int _score);
	public abstract void ResetServicePosition(int _score);
	public abstract void ResetStarter();
	public abstract void ResetAnimation();
	public abstract void ResetCenterPosition();
	public abstract void ResetBallPosition();
	public abstract void OnPlayerLoadComplete();
	public abstract void OnSwipeComplete();
	public abstract void OnAIServeBall();
	public abstract void OnServeComplete(); 
	public abstract void OnPlayerHitBall();
	public abstract void OnOpponentHitBall();
	public abstract void OnStartGame();
	public abstract void OnDoubleSwipeComplete();
	public abstract void RemovePlayerData();
	public abstract void RepositionPlayerData();
	public abstract void RunDebugMode();
	#endregion

	#region Initializing Function
	/// <summary>
	/// The P key toggles pause through PauseGame, and RunDebugMode gives subclasses a hook on every
	/// frame.
	/// </summary>
	protected void Update() {
		if(Input.GetKeyUp(KeyCode.P)) {
			PauseGame();
		}
		RunDebugMode();
	}

	/// <summary>
	/// Must run before Initialize, which uses areaCheckerHandler. Scene objects are found by exact
	/// name, so a renamed object gives a null reference here.
	/// </summary>
	public void InitializePreData() {
		inputHandler = 
			GameObject.Find("InputController")
				.GetComponent<InputController>();
		areaCheckerHandler =
			GameObject.Find("AreaChecker")
				.GetComponent<AreaCheckerController>();
		nameFrame =
			Resources.Load("Prefabs/Gameplay/CharacterName", 
			               typeof(GameObject)) as GameObject;
		playerIndicator = 
			Resources.Load("Prefabs/Effects/PlayerIndicator", 
			               typeof(GameObject)) as GameObject;
		serveIndicator = GameObject.Find("ServeIndicator(Clone)");

		// A setting value of 1 means on; any other value means off.
		isTaptoMove = SettingManager.Instance
			.GetSettingValue(SETTING_TYPE.TAPCONTROL) == 1 ? true : false;
		isAssist =	SettingManager.Instance
			.GetSettingValue(SETTING_TYPE.ASSIST) == 1 ? true : false;

		// Input stays off until StartGame or the start banner turns it on.
		inputHandler.SetIsPlayerInputEnabled(false);
	}

	public void Initialize(GameType _gameType, GameMode _gameMode) {
		currentGameType = _gameType;
		currentGameMode = _gameMode;
		// isMultiplayer has to be set before InitBall, which reads it to fix the ball speed.
		isMultiplayer = _gameMode == GameMode.ONLINE ||
			_gameMode == GameMode.LAN ? true : false;

		InitBall();
		InitCamera();
		InitEventListener();
		// The collider set and the net bound both depend on the game type, so the net offset is
		// read only after the set is chosen.
		areaCheckerHandler.InitializeColliderList(
			_gameType == GameType.DOUBLE ? "Double" : "Single");
		netOffset = areaCheckerHandler.GetNetBound().extents.z;

		FXManager.instance.ResumeSFX();
		isGamePause = false;
		isGameReady = true;
	}

	/// <summary>
	/// Puts the ball and the fall-point marker at the shared default position. Online and LAN games
	/// use the normal speed rate for both the current and the original speed, so every peer moves
	/// the ball the same way.
	/// </summary>
	public void InitBall() {
		ball = GameObject.Find("Ball");
		ballScript = ball.GetComponent<Ball>();
		ballScript.InitNet();
		ballScript.SetPosition(AIData.objDefaultPosition);

		if(isMultiplayer) {
			ballScript.MoveSpeed = ballScript.normalSpeedRate;
			ballScript.oriMoveSpeedRate = ballScript.normalSpeedRate;
		}
		superShot = ball.GetComponent<SuperShot>();
		superShot.Init(ballScript);

		marker = GameObject.Find("FallPoint");
		marker.transform.position = AIData.objDefaultPosition;
	}

	public void InitStadium(GameObject _stadiumData) {
		stadium = Instantiate(_stadiumData, Vector3.zero, 
		                      Quaternion.identity) as GameObject;
		stadium.transform.parent = GameObject.Find("Stadium").transform;
		// Static batching merges the stadium's static meshes, so its child objects cannot be moved
		// afterwards.
		StaticBatchingUtility.Combine(stadium);
	}

	public void InitLineman(LinemanController _lineman) {
		lineman = _lineman;
	}

	public void InitUIInGameElement(InGameView _ui, UIController _uiCon) {
		inGameView = _ui;
		uiController = _uiCon;
		smashGuide = GameObject.Find("SmashGuide").GetComponent<Indication>();
		supershotGuide = GameObject.Find("SupershotGuide").GetComponent<Indication>();
		// Both guides begin hidden, and later code only stops them.
		smashGuide.HideGuide();
		supershotGuide.HideGuide();
	}

	public void InitAudioElement(InGameAudio _audio, 
	                             AudienceController _audienceAudio) {
		audioHandler = _audio;
		audienceHandler = _audienceAudio;
	}
	#endregion

	#region External Function
	/// <summary>
	/// Pairs with RemoveEventListener; calling this twice without removing first would run every
	/// handler twice per event.
	/// </summary>
	public void AddEventListener() {
		inputHandler.OnTap += OnTapMove;
		inputHandler.OnSwipeComplete += OnSwipeComplete;
		inputHandler.OnDoubleSwipeComplete += OnDoubleSwipeComplete;

		ballScript.OnBallTouchedGround += OnPreTouchGround;
		ballScript.OnBallHitNet += OnPreHitNet;
		// The ball event is wired straight to OnBallCrossUnderNet, so overriding
		// OnPreBallCrossUnderNet does not change what this event does.
		ballScript.OnBallCrossUnderNet += OnBallCrossUnderNet;
		// For points after the first, ResetGame relies on this subscription to call
		// ResetCurrentStarter.
		CameraManager.instance.OnLogoTransitionComplete += ResetCurrentStarter;
	}

	public void RemoveEventListener() {
		inputHandler.OnTap -= OnTapMove;
		inputHandler.OnSwipeComplete -= OnSwipeComplete;
		inputHandler.OnDoubleSwipeComplete -= OnDoubleSwipeComplete;

		ballScript.OnBallTouchedGround -= OnPreTouchGround;
		ballScript.OnBallHitNet -= OnPreHitNet;
		ballScript.OnBallCrossUnderNet -= OnBallCrossUnderNet;
		// Assigning null drops every handler on this camera event, not only the one added here.
		CameraManager.instance.OnLogoTransitionComplete = null;

		OnPauseGame = null;
		OnResumeGame = null;
	}

	/// <summary>
	/// The subclass's CheckPlayerServe is expected to set currentStarter, because ResetGame is
	/// given currentStarter rather than _starter. The cinematics subclass never gets player input
	/// here.
	/// </summary>
	public void StartGame(PlayerType _starter, 
	                      bool _firstRound, 
	                      int _score = 0) 
	{
		isWaitingtoStart = true;
		isGameRunning = true;
		if(!(this is CinematicsGameplayController)) {
			inputHandler.SetIsPlayerInputEnabled(true);
		}
		CheckPlayerServe(_starter, _firstRound, _score);
		ResetGame(currentStarter, _score);
	}

	/// <summary>
	/// Resets court, players and ball for a new point. With score 0 the hitter is set at once. For
	/// other scores, ResetCurrentStarter is left to the camera handler.
	/// </summary>
	public void ResetGame(PlayerType _starter, int _score) {
		currentStarter = _starter;
		if(_score == 0) {
			ResetCurrentStarter();
		}
		SetOpponentType();
		ResetAreaChecker(currentStarter);
		ResetAnimation();
		ResetServicePosition(_score);
		ResetCenterPosition();

		// The marker stays hidden until the serve hit in OnBallHit shows it.
		marker.SetActive(false);
		isServe = true;
		isServing = true;
		isAlreadyServe = false;
		ResetBallPosition();
		ResetStarter();
		ResetBallPosition();

		isWaitingtoStart = false;
		isScoreUpdated = false;
		isIgnoreTouchGround = false;
		ballScript.Reset();
		SetBound();
		// The shuttle stays invisible until OnBallHit renders it at the serve.
		ball.transform.Find("Shuttlecock").renderer.enabled = false;

		if(uiController != null) {
			if(currentGameType == GameType.TUTORIAL) {
				inGameView.DeActiveBar();
			}
			else {
				uiController.ActivateUI(true, "Left");
				uiController.ActivateUI(true, "Right");
			}

			inGameView.scoredText2.text = 
				LanguageManager.Instance.GetText("serve");

			// In multiplayer, any starter other than PLAYER shows the second name. Offline, a
			// starter outside the four listed types leaves the previous text.
			if(isMultiplayer) {
				if(currentStarter == PlayerType.PLAYER) {
					inGameView.scoredText.text = inGameView.player1Name.text;
				}
				else {
					inGameView.scoredText.text = inGameView.player2Name.text;
				}
			}
			else if(currentGameType == GameType.TUTORIAL) {
				inGameView.scoredText.text = "Tutorial";
				inGameView.scoredText2.text = string.Empty;
			}
			else if(currentStarter == PlayerType.PLAYER || 
			        currentStarter == PlayerType.COPLAYER) 
			{
				inGameView.scoredText.text = inGameView.player1Name.text;
			}
			else if(currentStarter == PlayerType.AI || 
			        currentStarter == PlayerType.COAI) 
			{
				inGameView.scoredText.text = inGameView.player2Name.text;
			}

			// Handlers are added on each reset. The banner's end starts the point and, outside the
			// tutorial, turns input on; the tutorial turns input on at once.
			inGameView.OnBannerTransitionDone += OnStartGame;
			inGameView.OnBannerTransitionDone += () => {
				if(!(this is CinematicsGameplayController)) {
					inGameView.ActivePauseButton(true);
				}
				if(currentGameType != GameType.TUTORIAL) {
					inputHandler.SetIsPlayerInputEnabled(true);
				}
			};

			if(currentGameType == GameType.TUTORIAL) {
				inputHandler.SetIsPlayerInputEnabled(true);
			}
			inGameView.ActiveNoticeBanner(1.5f, 0.5f);
		}
	}

	/// <summary>
	/// Toggle: a second call resumes. With time scale 0, Update still runs but scaled waits such as
	/// those in RoundOverAnimation stall until resume.
	/// </summary>
	public void PauseGame() {
		if(isGamePause) {
			ResumeGame();
			return;
		}

		isGamePause = true;
		FXManager.instance.PauseSFX();
		lastTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;
		inputHandler.SetIsPlayerInputEnabled(false);

		inGameView.RepositionPauseMenu(true);

		if(OnPauseGame != null) {
			OnPauseGame();
		}
	}

	/// <summary>
	/// Returns early when the game is not paused, so an extra call does not overwrite the time
	/// scale with the saved value. Input is turned on whatever its state was before the pause.
	/// </summary>
	public void ResumeGame() {
		if(!isGamePause) {
			return;
		}
		isGamePause = false;
		FXManager.instance.ResumeSFX();
		Time.timeScale = lastTimeScale;
		inputHandler.SetIsPlayerInputEnabled(true);

		inGameView.RepositionPauseMenu(false);
		
		if(OnResumeGame != null) {
			OnResumeGame();
		}
	}

	/// <summary>
	/// The pause button hides even on repeat calls. Only the first call per rally scores and resets
	/// the super-shot state. If no score callback is set, isScoreUpdated stays false and later
	/// calls run again.
	/// </summary>
	public void RoundOver(PlayerType _winner) {
		inGameView.ActivePauseButton(false);
		if(isScoreUpdated) {
			return;
		}
		if(OnCallUpdateScore != null) {
			isScoreUpdated = OnCallUpdateScore(_winner);
		}
		isSuperShot = false;
		isReturnSuperShot = false;
		superShot.Reset();
		inputHandler.DisableSwipe();
		FXManager.instance.HideThruster();
		if(!isMultiplayer) {
			supershotGuide.StopGuide();
		}
		marker.SetActive(false);
		// A coroutine started by name can be stopped by name, so a running round-over sequence is
		// cut short before the new one starts.
		StopCoroutine("RoundOverAnimation");
		StartCoroutine("RoundOverAnimation", _winner);
	}

	/// <summary>
	/// Timeline: input off, 0.5 s, banner "scored" with the winner's name for 2 s, then 1 s, hide
	/// the side UI, run the winner animation and crowd reaction, wait for the close-up camera,
	/// raise OnRoundOver, then 0.25 s.
	/// </summary>
	public IEnumerator RoundOverAnimation(PlayerType _winner) {
		isGameRunning = false;
		inputHandler.SetIsPlayerInputEnabled(false);
		if(!isMultiplayer) {
			supershotGuide.StopGuide();
		}

		yield return new WaitForSeconds(0.5f);

		inGameView.scoredText2.text = 
			LanguageManager.Instance.GetText("scored");

		if(isMultiplayer) {
			if(_winner == PlayerType.PLAYER) {
				inGameView.scoredText.text = inGameView.player1Name.text;
			}
			else {
				inGameView.scoredText.text = inGameView.player2Name.text;
			}
		}
		else if(_winner == PlayerType.PLAYER || 
		        _winner == PlayerType.COPLAYER) 
		{
			inGameView.scoredText.text = inGameView.player1Name.text;
		}
		else if(_winner == PlayerType.AI || _winner == PlayerType.COAI) {
			inGameView.scoredText.text = inGameView.player2Name.text;
		}

		inGameView.ActiveNoticeBanner(2.0f, 0.0f);
		
		yield return new WaitForSeconds(1.0f);

		if(currentGameType != GameType.TUTORIAL) {
			uiController.ActivateUI(false, "Left");
			uiController.ActivateUI(false, "Right");
		}

		RoundOverAnim(_winner);
		// The crowd cheers only when the winner is exactly thisPlayer, so a COPLAYER point counts
		// as a loss here.
		if(_winner == thisPlayer) {
			audienceHandler.AudienceShoutWin();
			audienceHandler.AudienceClappingStick();
			audienceHandler.AudienceIdleTalkLow(false);
		}
		else {
			audienceHandler.AudienceShoutLose();
			audienceHandler.AudienceIdleTalkHigh();
		}
		
		yield return StartCoroutine(CameraManager.instance.PlayCloseUpCam(null));

		if(OnRoundOver != null) {
			OnRoundOver(_winner);
		}
		yield return new WaitForSeconds(0.25f);
	}

	/// <summary>
	/// Virtual so subclasses can add readiness logic; it makes the starter the first hitter.
	/// </summary>
	public virtual void ResetCurrentStarter() {
		isBothReady = true;
		isTaptoStart = true;
		currentHitter = currentStarter;
	}

	/// <summary>
	/// The checker starts in one orientation and is reversed when the AI, PLAYER2 or COAI side
	/// serves, so orientation always follows the serving side.
	/// </summary>
	public void ResetAreaChecker(PlayerType _starter) {
		areaCheckerHandler.ResetAreaChecker();
		areaCheckerHandler.SetIsInside(false);
		areaCheckerHandler.TriggerColliderOnOff(false);
		if(_starter == PlayerType.AI || _starter == PlayerType.PLAYER2 || 
		   _starter == PlayerType.COAI) 
		{
			areaCheckerHandler.ReverseAreaChecker();
		}
	}

	/// <summary>
	/// Runs after every hit. Trace: PLAYER serves, so sender equals starter and nothing changes. On
	/// the return the sender differs: the serve phase ends, starter becomes NONE and in-court
	/// colliders replace the service ones. From then on, any sender other than NONE differs from
	/// the starter, so the checker reverses on every hit.
	/// </summary>
	public void SwapAreaChecker() {
		if(currentSender != currentStarter) {
			if(isServe) {
				currentStarter = PlayerType.NONE;
				isServe = false;
				areaCheckerHandler.TriggerColliderOnOff(false);
				areaCheckerHandler
					.TriggerColliderOnOff(true, 
					                      AreaCheckerController.
					                      AreaCheckerType.INCOURT);
				SetBound();
			}
			areaCheckerHandler.ReverseAreaChecker();
		}
	}

	/// <summary>
	/// Game modes not listed keep the previous opponent.
	/// </summary>
	public void SetOpponentType() {
		switch(currentGameMode) {  
		case GameMode.NONE:
		case GameMode.EXHIBITION:
		case GameMode.TOURNAMENT:
			currentOpponent = PlayerType.AI;
			break;
		case GameMode.LAN:
		case GameMode.ONLINE:
			currentOpponent = PlayerType.PLAYER2;
			break;
		}
	}

	public void OnLogoTransitionComplete() {

	}

	/// <summary>
	/// Runs only once per serve because isServing is cleared. thisRoundStarter is captured before
	/// OnServeComplete and OnBallHit, which read the rally state.
	/// </summary>
	public void OnServeShuttlecock() {
		if(!isServing) {
			return;
		}
		if(isServe) {
			if(OnServe != null) {
				OnServe(currentStarter);
			}
		}
		thisRoundStarter = currentStarter;
		isServing = false;
		OnServeComplete();
		OnBallHit();
		audienceHandler.AudienceAudioFadeOut(1.1f, ChannelType.ENVIRONMENT_BG);
	}

	/// <summary>
	/// In the tutorial every ground touch hands the round to PLAYER and skips the isWaitingtoStart
	/// guard. Otherwise only the first end event of a rally counts.
	/// </summary>
	public void OnTouchGround() {
		if(currentGameType == GameType.TUTORIAL) {
			if(OnRoundOver != null) {
				OnRoundOver(PlayerType.PLAYER);
			}
			return;
		}

		if(isWaitingtoStart) {
			return;
		}
		if(isSuperShot) {
			isSuperShot = false;
		}
		TouchGroundAnim();
		isWaitingtoStart = true;
		PlayerType winner; 
		// The judgement uses the ball's target position, not where it is now. A true result gives
		// the point to the sender and plays the in-sound; false raises OnBallTouchOutside and
		// gives it to the hitter.
		if(areaCheckerHandler.CheckOutSide(ballScript.GetTargetPosition())) {
			winner = currentSender;
			lineman.InitLinemanAnimation(currentHitter,
			                             ballScript.GetCurrentPosition(),
			                             true);
			audioHandler.OnBallIn();
		}
		else {
			if(OnBallTouchOutside != null) {
				OnBallTouchOutside();
			}
			winner = currentHitter;
			lineman.InitLinemanAnimation(currentHitter,
			                             ballScript.GetCurrentPosition(),
			                             false);
			audioHandler.OnBallOut();
		}
		// A short serve is reported only during the serve phase.
		if(isServe && CheckShortServe()) {
			if(OnShortServe != null) {
				OnShortServe(currentSender);
			}
		}
		if(OnBallTouchGround != null) {
			OnBallTouchGround();
		}

		currentMovementType = Ball.MovementType.None;
		OnSyncRoundOver(winner);
	}

	/// <summary>
	/// The shuttle becomes visible even when the hit is ignored. AlreadyHitBall makes this return
	/// early, so a super shot clears that flag to let its launch through.
	/// </summary>
	public void OnBallHit() {
		ball.transform.Find("Shuttlecock").renderer.enabled = true;
		if(ballScript.AlreadyHitBall) {
			Debug.Log("Ignore hit");
			return;
		}

		if(OnHitBall != null) {
			OnHitBall();
		}

		if(!(this is CinematicsGameplayController)) {
			inputHandler.SetIsPlayerInputEnabled(true);
		}
		marker.SetActive(true);
		sparkInitPosition = ballLaunchPosition;
		isCanSmash = false;
		isIgnoreTouchGround = false;

		// A hitter of NONE calls neither subclass hook.
		switch(currentHitter) {
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			OnPlayerHitBall();
			break;
		case PlayerType.PLAYER2:
		case PlayerType.AI:
		case PlayerType.COAI:
			OnOpponentHitBall();
			break;
		}

		// Super shots and tutorial hits are left out of the stats, and net collision is turned on
		// only for the other hits.
		if(currentGameType != GameType.TUTORIAL && !isSuperShot) {
			if(OnUpdatePlayerStats != null) {
				OnUpdatePlayerStats(currentSender, 
				                    thisRoundStarter, 
				                    currentMovementType, 
				                    (int)ballScript.GetSmashSpeed());
			}
			ballScript.EnableNetCollision = true;
		}

		if(ballScript.GetCurrentMovementType() == Ball.MovementType.BackSmash) {
			FXManager.instance.ShowThruster();
			audioHandler.OnSmashBall();

			if(!isSuperShot) {
				audioHandler.OnSmashBall();
				FXManager.instance.SparkInit_Smash(sparkInitPosition);
			}
			else {
				audioHandler.OnSuperShotHit();
				audioHandler.StopSuperShotChargeAudio();
			}

			// Analytics codes used here: 1 to 4 for swipe types in GetBallData, 5 for super shots,
			// and 6 when the local PLAYER sends a smash.
			if(currentHitter == PlayerType.PLAYER && OnSmashing != null) {
				OnSmashing();
			}

			if(currentSender == PlayerType.PLAYER && OnUpdateAnalytics != null) {
				OnUpdateAnalytics(6);
			}
		}
		else {
			FXManager.instance.HideThruster();
			ballScript.OnTrailEnable(0.01f);
			// Example: launch (0,1,-6) and target (0,0,3) are about 9.1 apart, so a Drive plays
			// sound level 2. Net and other types play nothing at 6 or more. Any shot shorter than
			// 6 plays level 1.
			if(Vector3.Distance(sparkInitPosition, currentTargetPosition) >= 6f) {
				switch(ballScript.GetCurrentMovementType()) {
				case Ball.MovementType.Drive:
					audioHandler.OnHitBall(2);
					break;
				case Ball.MovementType.DropShot:
					audioHandler.OnHitBall(1);
					break;
				case Ball.MovementType.Flat:
					audioHandler.OnHitBall(1);
					break;
				case Ball.MovementType.Clear:
				case Ball.MovementType.UnderarmClear:
					audioHandler.OnHitBall(2);
					break;
				}
			}
			else {
				audioHandler.OnHitBall(1);
			}
		}
		// Runs last, so the checker swap and turn check see the sender and hitter set by the
		// subclass hooks above.
		OnSyncAreaChecker();
	}

	/// <summary>
	/// A net touch gives the rally to currentHitter. The guard means a later ground touch in the
	/// same rally is ignored.
	/// </summary>
	public void OnHitNet() {
		if(isWaitingtoStart) {
			return;
		}
		isWaitingtoStart = true;

		if(OnBallHitNet != null) {
			OnBallHitNet();
		}
		OnSyncRoundOver(currentHitter);
		audioHandler.OnHitNet();
	}

	public void OnBallCrossUnderNet() {
		if(isWaitingtoStart) {
			return;
		}
		isWaitingtoStart = true;
		OnSyncRoundOver(currentHitter);
	}

	/// <summary>
	/// Example: a target z of 1.5 or -1.9 is short; 2.0 or more from the net is not.
	/// </summary>
	public bool CheckShortServe() {
		return Math.Abs(ballScript.GetTargetPosition().z) < serveOffset  
			? true : false;
	}

	/// <summary>
	/// COPLAYER can always swipe, so in doubles both local sides get input even when thisPlayer is
	/// PLAYER.
	/// </summary>
	public void CheckPlayerTurn() {
		if(currentHitter == thisPlayer) {
			inputHandler.EnableSwipe();
		}
		else {
			inputHandler.DisableSwipe();
		}
		if(currentHitter == PlayerType.COPLAYER) {
			inputHandler.EnableSwipe();
		}
	}

	public void SetThisPlayerType(PlayerType _thisplayer) {
		thisPlayer = _thisplayer;
	}

	public PlayerType GetThisPlayerType() {
		return thisPlayer;
	}

	/// <summary>
	/// The winner is not used; teardown is the same either way.
	/// </summary>
	public void OnGameOver(PlayerType _winner) {
		RemoveGameElement();
	}

	/// <summary>
	/// Doubles version: the gauge and the stored count come from _holder, while aiming and
	/// animation use _coHolder. The ball must be able to cross the net and the gauge must be full,
	/// or nothing happens.
	/// </summary>
	public void OnActiveSuperShot(CharDataHolder _holder, 
	                              CharDataHolder _coHolder, 
	                              Vector3 _hitter,
	                              int _posSign) 
	{
		if(!ballScript.GetCanBallCrossNet()) {
			return;
		}
		if(!_holder.SuperShot.IsFull) {
			return;
		}
		inputHandler.SetIsPlayerInputEnabled(false);
		if(currentGameType != GameType.TUTORIAL) {
			if(currentHitter == PlayerType.PLAYER || 
			   currentHitter == PlayerType.COPLAYER) 
			{
				// Offline, a human hitter spends a stored super shot first and keeps the gauge.
				// Otherwise the gauge is drained by 100. Tutorial shots cost nothing.
				if(PlayerDataManager.Instance.Supershot > 0 && !isMultiplayer) {
					PlayerDataManager.Instance.Supershot--;
					inGameView.UpdateSupershotCount(PlayerDataManager.Instance.Supershot);
				}
				else {
					inGameView.ActiveSupershotGlowing(false);
					_holder.SuperShot.Decrement(100.0f, 100.0f);
				}
			}
			else {
				_holder.SuperShot.Decrement(100.0f, 100.0f);
			}
		}
		
		audioHandler.OnSuperShotCharge();
		if(!isMultiplayer) {
			supershotGuide.StopGuide();
		}
		// Ground contact is ignored until the super shot's hit reaches OnBallHit.
		isIgnoreTouchGround = true;
		ballScript.AlreadyHitBall = false;
		
		Vector3 targetPosition = Vector3.zero;
		Ball.MovementType movementType = Ball.MovementType.Drive;
		if(!isSuperShot) {
			isSuperShot = true;
		}

		switch(currentHitter) {
		case PlayerType.PLAYER:
		case PlayerType.PLAYER2:
		case PlayerType.COPLAYER:
			targetPosition = SetTargetPositon(_coHolder
				.PlayerAIController.GetCurrentPlayerPosition(), 
			                                  _posSign);
			targetPosition = areaCheckerHandler
				.OutOfBound(targetPosition, true);
		    break;
		case PlayerType.AI:
		case PlayerType.COAI:
			// The AI aims at a random spot: x from -2.5 to 2.5 and z from 4.5 to 6.5 on the side
			// given by _posSign, then passes it through OutOfBound.
			targetPosition = new Vector3(
				UnityEngine.Random.Range(-2.5f, 2.5f), 
				0.0f, 
				UnityEngine.Random.Range(4.5f, 6.5f) * _posSign);

			targetPosition = areaCheckerHandler
				.OutOfBound(targetPosition, true);
			break;
		}

		superShot.OnSuperShotActive(_coHolder.CharAnimator,
		                            _coHolder.AnimAdjust,
		                            _coHolder,
		                            targetPosition);
		// The super-shot component decides the final ball type and target, replacing the values
		// computed above.
		movementType = superShot.BallType;
		targetPosition = superShot.TargetPosition;

		currentTargetPosition = targetPosition;
		currentMovementType = movementType;

		// The animation and the count event run only offline.
		if(!isMultiplayer) {
			superShot.StartSupershotAnimation(_coHolder.CharAnimator,
			                                  _coHolder.AnimAdjust,
			                                  _coHolder,
			    							  targetPosition);
			if(OnUpdateSupershotCount != null) {
				OnUpdateSupershotCount(currentHitter);
			}
		}

		if(currentHitter == thisPlayer && OnUpdateAnalytics != null) {
			OnUpdateAnalytics(5);
		}
	}

	/// <summary>
	/// Singles version: the same flow with one holder. The stored-count path checks PLAYER and
	/// PLAYER2 instead of PLAYER and COPLAYER, and the AI target keeps x at 0.
	/// </summary>
	public void OnActiveSuperShot(CharDataHolder _holder, 
	                              Vector3 _hitter,
	                              int _posSign) 
	{
		if(!ballScript.GetCanBallCrossNet()) {
			return;
		}
		if(!_holder.SuperShot.IsFull) {
			return;
		}
		inputHandler.SetIsPlayerInputEnabled(false);
		if(currentGameType != GameType.TUTORIAL) {
			if(currentHitter == PlayerType.PLAYER || 
			   currentHitter == PlayerType.PLAYER2) 
			{
				if(PlayerDataManager.Instance.Supershot > 0 && !isMultiplayer) {
					PlayerDataManager.Instance.Supershot--;
					inGameView.UpdateSupershotCount(PlayerDataManager.Instance.Supershot);
				}
				else {
					inGameView.ActiveSupershotGlowing(false);
					_holder.SuperShot.Decrement(100.0f, 100.0f);
				}
			}
			else {
				_holder.SuperShot.Decrement(100.0f, 100.0f);
			}
		}

		audioHandler.OnSuperShotCharge();
		if(!isMultiplayer) {
			supershotGuide.StopGuide();
		}
		isIgnoreTouchGround = true;
		ballScript.AlreadyHitBall = false;

		Vector3 targetPosition = Vector3.zero;
		Ball.MovementType movementType = Ball.MovementType.Drive;
		if(!isSuperShot) {
			isSuperShot = true;
		}

		switch(currentHitter) {
		case PlayerType.PLAYER:
		case PlayerType.PLAYER2:
		case PlayerType.COPLAYER:
			targetPosition = SetTargetPositon(_hitter, _posSign);
			targetPosition = areaCheckerHandler
				.OutOfBound(targetPosition, true);
			break;
		case PlayerType.AI:
		case PlayerType.COAI:
			targetPosition = new Vector3(0.0f, 0.0f, 
			                             UnityEngine.Random.Range(4.5f, 6.5f) * _posSign);
			targetPosition = areaCheckerHandler
				.OutOfBound(targetPosition, true);
			break;
		}
		
		superShot.OnSuperShotActive(_holder.CharAnimator,
		                            _holder.AnimAdjust,
		                            _holder,
		                            targetPosition);
		movementType = superShot.BallType;
		targetPosition = superShot.TargetPosition;
		
		currentTargetPosition = targetPosition;
		currentMovementType = movementType;
		
		if(!isMultiplayer) {
			superShot.StartSupershotAnimation(_holder.CharAnimator,
			                                  _holder.AnimAdjust,
			                                  _holder,
			                                  targetPosition);
			if(OnUpdateSupershotCount != null) {
				OnUpdateSupershotCount(currentHitter);
			}
		}

		if(currentHitter == thisPlayer && OnUpdateAnalytics != null) {
			OnUpdateAnalytics(5);
		}
	}

	/// <summary>
	/// Nothing changes when the stamina bar is full. A click with at least one stored stamina item
	/// spends one and adds 100 to the bar.
	/// </summary>
	public void OnIncreaseStamina(CharDataHolder _holder, bool _clicked = false) {
		if(_holder.Stamina.IsFull) {
			return;
		}
		if(_clicked) {
			if(PlayerDataManager.Instance.Stamina > 0) {
				PlayerDataManager.Instance.Stamina--;
				inGameView.UpdateEnergyCount(PlayerDataManager.Instance.Stamina);
				inGameView.ActiveEnergyGlowing();
				_holder.Stamina.Increment(100.0f);
			}
			else {
				return;
			}
		}
		else {
			
		}
	}

	/// <summary>
	/// Transform.Find matches a direct child name or a path, and a missing child throws here.
	/// </summary>
	public void enableGameobjectInChild(GameObject _parent, 
	                                    string _child, 
	                                    bool _control) 
	{
		_parent.transform.Find(_child).gameObject.SetActive(_control);
	}

	/// <summary>
	/// Override points between a local event and its effect, so subclasses can change how the area
	/// swap and round end are applied.
	/// </summary>
	public virtual void OnSyncAreaChecker() {
		SwapAreaChecker();
		CheckPlayerTurn();
	}

	public virtual void OnSyncRoundOver(PlayerType _winner) {
		RoundOver(_winner);
	}

	public virtual void OnPreBallCrossUnderNet() {
		OnBallCrossUnderNet();
	}
	
	public virtual void OnPreHitNet() {
		OnHitNet();
	}

	/// <summary>
	/// The only ground-event path that checks isIgnoreTouchGround.
	/// </summary>
	public virtual void OnPreTouchGround() {
		if(isIgnoreTouchGround) {
			return;
		}
		OnTouchGround();
	}

	public virtual void OnTapMove(Vector3 _pos) {}

	/// <summary>
	/// Uses the service box until isAlreadyServe is set and the whole court after. Here it is only
	/// ever set to false, in ResetGame.
	/// </summary>
	public void SetBound() {
		if(!isAlreadyServe) {
			areaCheckerHandler
				.SetCurrentBounds(areaCheckerHandler
				                  .GetCurrentServiceBound());
		}
		else {
			areaCheckerHandler
				.SetCurrentBounds(areaCheckerHandler.GetIncourtBound());
		}
	}

	/// <summary>
	/// Turns the current swipe into a court target inside the current bound. The net clearance
	/// given to the input code is netOffset plus minNetBallRange.
	/// </summary>
	public Vector3 SetTargetPositon(Vector3 _hitterPos, int _posSign) {
		float minNetHeight = netOffset + AIData.minNetBallRange;
		return inputHandler
			.ProcessInputData(_hitterPos,
			                  areaCheckerHandler.GetCurrentBound(),
			                  minNetHeight,
			                  _posSign);
	}

	/// <summary>
	/// A long south swipe skips the table: it gives BackSmash when isCanSmash is set and DropShot
	/// when not. Other swipes start from candidates chosen by how far the target is from the net. A
	/// target no further than minNetBallRange leaves the list empty, which ends as Drive.
	/// </summary>
	public Ball.MovementType SetBallType(Vector3 _ballLauchPos, 
	                                     Vector3 _targetPos) 
	{
		Ball.MovementType ballType = Ball.MovementType.Drive;
        List<Ball.MovementType> movList = new List<Ball.MovementType>();
        float distance = Mathf.Abs(_targetPos.z);

        if(currentSwipeType == InputController.SwipeType.SOUTH_LONG) {
            if(!isCanSmash) {
                return Ball.MovementType.DropShot;
            }
            return Ball.MovementType.BackSmash;
        }
        else if(distance > AIData.minClearShotRange ||
            distance > AIData.minSmashShotRange) {
            movList.AddRange(new Ball.MovementType[] {
                Ball.MovementType.Clear,
                Ball.MovementType.UnderarmClear,
                Ball.MovementType.BackSmash,
                Ball.MovementType.Drive,
                Ball.MovementType.Flat});        
		} else if(distance > AIData.minDriveShotRange ||
            distance > AIData.minDropShotRange) {
            movList.AddRange(new Ball.MovementType[] {
                Ball.MovementType.DropShot,
                Ball.MovementType.BackSmash,
                Ball.MovementType.Drive,
                Ball.MovementType.Flat,
                Ball.MovementType.Clear,
                Ball.MovementType.UnderarmClear});
        } else if( distance > AIData.minNetBallRange) {
            movList.AddRange(new Ball.MovementType[] {
                Ball.MovementType.Net,
                Ball.MovementType.DropShot,
                Ball.MovementType.Drive,
                Ball.MovementType.UnderarmClear});
        }

        movList = RemovePossibleBallType(_ballLauchPos, movList);
        return ChoosePossibleBallType(movList);
	}

	/// <summary>
	/// Edits and returns the same list. Shots that need a higher contact are removed by launch
	/// height, and UnderarmClear and Net are removed when the launch is far from the net.
	/// </summary>
	public List<Ball.MovementType> 
		RemovePossibleBallType(Vector3 _ballLaunchPos, 
		                       List<Ball.MovementType> _movList) 
	{
		float height = _ballLaunchPos.y;
		float distance = Mathf.Abs(_ballLaunchPos.z);
        if(height > AIData.overheadHighHeight) {
            if(_movList.Contains(Ball.MovementType.UnderarmClear)) {
                _movList.Remove(Ball.MovementType.UnderarmClear);
            }
			if(_movList.Contains(Ball.MovementType.Flat)) {
				_movList.Remove(Ball.MovementType.Flat);
			}
        }
        else if (height > AIData.overheadLowHeight) {
            if(_movList.Contains(Ball.MovementType.UnderarmClear)) {
                _movList.Remove(Ball.MovementType.UnderarmClear);
            }
        }
        else if(height > AIData.normalHeight) {
            if(_movList.Contains(Ball.MovementType.DropShot)) {
                _movList.Remove(Ball.MovementType.DropShot);
            }
            if(_movList.Contains(Ball.MovementType.BackSmash)) {
                _movList.Remove(Ball.MovementType.BackSmash);
            }
        }
        else {
            if(_movList.Contains(Ball.MovementType.DropShot)) {
                _movList.Remove(Ball.MovementType.DropShot);
            }
            if(_movList.Contains(Ball.MovementType.Clear)) {
                _movList.Remove(Ball.MovementType.Clear);
            }
            if(_movList.Contains(Ball.MovementType.BackSmash)) {
                _movList.Remove(Ball.MovementType.BackSmash);
            }
			if(_movList.Contains(Ball.MovementType.Flat)) {
				_movList.Remove(Ball.MovementType.Flat);
			}
        }

        if(distance > AIData.centerRange && 
		       _movList.Contains(Ball.MovementType.UnderarmClear)) {
            _movList.Remove(Ball.MovementType.UnderarmClear);
        }
        if(distance > AIData.centerFrontRange && 
		       _movList.Contains(Ball.MovementType.Net)) {
            _movList.Remove(Ball.MovementType.Net);
        }
        return _movList;
	}

	/// <summary>
	/// Empty gives Drive and one entry gives itself. Otherwise the swipe picks its preferred type,
	/// falling back to Drive. Flat overrides all: {Clear, Drive, Flat} with NORTH_LONG gives Flat,
	/// not Clear.
	/// </summary>
	public Ball.MovementType 
		ChoosePossibleBallType(List<Ball.MovementType> _movList) 
	{
		InputController.SwipeType swipeType = currentSwipeType;
		Ball.MovementType resultType = Ball.MovementType.Drive;

		if(_movList.Count == 0) {
			return resultType;
		}
		if(_movList.Count == 1) {
			return _movList[0];
		}

		switch(swipeType) {
		case InputController.SwipeType.NORTH_LONG:
			if(_movList.Contains(Ball.MovementType.Clear)) {
                resultType = Ball.MovementType.Clear;
            }
            else if(_movList.Contains(Ball.MovementType.UnderarmClear)) {
                resultType = Ball.MovementType.UnderarmClear;
            }
			break;
		case InputController.SwipeType.NORTH_SHORT:
            if(_movList.Contains(Ball.MovementType.Net)) {
                resultType = Ball.MovementType.Net;
            }
			break;
		case InputController.SwipeType.SOUTH_LONG:
            if(_movList.Contains(Ball.MovementType.BackSmash)) {
                resultType = Ball.MovementType.BackSmash;
            }
			break;
		case InputController.SwipeType.SOUTH_SHORT:
            if(_movList.Contains(Ball.MovementType.DropShot)) {
                resultType = Ball.MovementType.DropShot;
            }
			break;
		}

		if(_movList.Contains(Ball.MovementType.Flat)) {
			resultType = Ball.MovementType.Flat;
		}

		return resultType;
	}

	/// <summary>
	/// Offense below the minimum gives 1. Otherwise the result is 1 plus the offense above the
	/// minimum divided by the span from minimum to maximum.
	/// </summary>
	public float GetSmashMultiplier(int _offense) {
		if(_offense < AIData.minSmashOffence) {
			return 1.0f;
		}
		int difOffence = _offense - AIData.minSmashOffence;
		float multiplier = difOffence / 
			(AIData.maxSmashOffence - AIData.minSmashOffence);
		return 1.0f + multiplier;
	}

	/// <summary>
	/// A smash launched within maxNetBallRange of the net gets a new random depth between
	/// maxNetBallRange and maxDropShotRange on the same side. A z of exactly 0 counts as positive.
	/// </summary>
	public Vector3 GetNewSmashingPos(Vector3 _start, Vector3 _end) {
		Vector3 result = _end;
		int sign = _end.z >= 0.0f ? positiveSign : negativeSign;

		if(Mathf.Abs(_start.z) < AIData.maxNetBallRange) {
			result = new Vector3(
				_end.x,
				_end.y,
				UnityEngine.Random.Range(AIData.maxNetBallRange, 
				                         AIData.maxDropShotRange) * sign);
		}
		return result;
	}

	/// <summary>
	/// _ballLaunchPosition is read, and for smashes replaced with the jump launch point; _targetPos
	/// and _movType are outputs. SetBound runs first so the target is limited to the right box.
	/// </summary>
	public void GetBallData(ref Vector3 _ballLaunchPosition, 
	                        ref Vector3 _targetPos, 
	                        ref Ball.MovementType _movType, 
	                        CharDataHolder _hitter,
	                        int _posSign) 
	{
		switch(currentSwipeType) {
		case InputController.SwipeType.NORTH_LONG:
			if(OnUpdateAnalytics != null) {
				OnUpdateAnalytics(1);
			}
			break;
		case InputController.SwipeType.NORTH_SHORT:
			if(OnUpdateAnalytics != null) {
				OnUpdateAnalytics(2);
			}
			break;
		case InputController.SwipeType.SOUTH_LONG:
			if(OnUpdateAnalytics != null) {
				OnUpdateAnalytics(3);
			}
			break;
		case InputController.SwipeType.SOUTH_SHORT:
			if(OnUpdateAnalytics != null) {
				OnUpdateAnalytics(4);
			}
			break;
		}

		_targetPos = Vector3.zero;
        _movType = Ball.MovementType.Drive;

		SetBound();
		_targetPos = SetTargetPositon(_ballLaunchPosition, _posSign);
		// A serve is Drive for NORTH_LONG and Clear for any other swipe, without the shot table.
		if(isServing) {
			_movType = currentSwipeType == InputController.SwipeType.NORTH_LONG ? 
				Ball.MovementType.Drive : Ball.MovementType.Clear;
		}
		else {
        	_movType = SetBallType(_ballLaunchPosition, _targetPos);
		}
        if(_movType == Ball.MovementType.BackSmash) {
            _ballLaunchPosition = _hitter.CharAnimator
				.GetBallLaunchPosition(true);
            _targetPos = GetNewSmashingPos(_ballLaunchPosition, _targetPos);
            // Needs at least one recorded swipe; the first swipe's angle is scaled down to the
            // smash range.
            inputHandler.SwipeDataList[0]
				.SetSwipeAngle(GetNewSmashingAngle(
					inputHandler.SwipeDataList[0]
						.GetSwipeAngle()));
        }
		isSmashing = _movType == Ball.MovementType.BackSmash ? true : false;
	}

	/// <summary>
	/// Scales by smashMaxAngle divided by maxAngle, so the largest normal angle maps to the largest
	/// smash angle.
	/// </summary>
	public float GetNewSmashingAngle(float _angle) {
		float maxAngleMultiplier = InputController.smashMaxAngle / 
				InputController.maxAngle;
        return _angle * maxAngleMultiplier;
	}

	public PlayerType GetCurrentHitter() {
		return currentHitter;
	}

	public void SetCurrentHitter(PlayerType _currentHitter) {
		currentHitter = _currentHitter;
	}
	
	public PlayerType GetCurrentSender() {
		return currentSender;
	}
	
	public void SetCurrentSender(PlayerType _currentSender) {
		currentSender = _currentSender;
	}

	public PlayerType GetCurrentStarter() {
		return currentStarter;
	}

	public void SetCurrentStarter(PlayerType _currentStarter) {
		currentStarter = _currentStarter;
	}

	public bool GetIsServe() {
		return isServe;
	}
	
	public bool GetIsServing() {
		return isServing;
	}
	
	public bool GetIsGameReady() {
		return isGameReady;
	}

	public bool GetIsGameRunning() {
		return isGameRunning;
	}
	
	public bool GetIsWaitingtoStart() {
		return isWaitingtoStart;
	}
	#endregion

	#region Internal Function
	/// <summary>
	/// Per-shot stamina cost; Flat and any other unlisted type use the drive cost.
	/// </summary>
	protected float GetDecrementValue(Ball.MovementType _ballType) {
		float result = AIData.driveShot;
		switch(_ballType) {
		case Ball.MovementType.BackSmash:
			result = AIData.jumpSmash;
			break;
		case Ball.MovementType.UnderarmClear:
			result = AIData.offensiveClear;
			break;
		case Ball.MovementType.Clear:
			result = AIData.defensiveClear;
			break;
        case Ball.MovementType.Drive:
            result = AIData.driveShot;
			break;
		case Ball.MovementType.DropShot:
			result = AIData.dropShot;
			break;
		case Ball.MovementType.Net:
			result = AIData.netShot;
			break;
		}
		return result;
	}
	#endregion

	#region Callback
	public void AddOnCallUpdateScore(NewDelegate<bool, PlayerType> _callback) {
		OnCallUpdateScore += _callback;
	}
	public void AddOnRoundOver(Action<PlayerType> _callback) {
		OnRoundOver += _callback;
	}
	/// <summary>
	/// Generic delegate that takes a B and returns an A; used so the score callback can report
	/// whether the score was applied.
	/// </summary>
	public delegate A NewDelegate<A, B> (B args);
	#endregion

	#region Dispose Function
	/// <summary>
	/// Only these six callbacks are cleared; OnServe, OnHitBall, OnBallTouchGround and the other
	/// rally events keep their subscribers.
	/// </summary>
	public void RemoveAllCallback() {
		OnCallUpdateScore = null;
		OnUpdatePlayerStats = null;
		OnUpdateSupershotCount = null;
		OnRoundOver = null;
		OnUpdateAnalytics = null;
		OnPlayCinematics = null;
	}

	/// <summary>
	/// Parks the ball and hides the marker before unhooking, so nothing is left in view. It clears
	/// the ready flags so a pending ResetCurrentStarter cannot carry over, then lets the subclass
	/// remove player data after the listeners are gone.
	/// </summary>
	public void RemoveGameElement() {
		marker.SetActive(false);
		ballScript.SetPosition(AIData.objDefaultPosition);
		isTaptoStart = false;
		isBothReady = false;
		RemoveEventListener();
		RemovePlayerData();
	}

	public void RemoveStadium() {
		Destroy(stadium);
	}
	#endregion
}
