/*
 * Runs a two-versus-two badminton rally in which the human side (player and coPlayer) hits by
 * swiping and the AI side (opponent and coOpponent) hits on its own. InitPlayer spawns each of the
 * four characters and caches its holder, animator and AI. OnPlayerLoadComplete then hands all four
 * to a DoubleFormationController, which picks servers, court formations and the character who
 * should return each shot. During a rally OnSwipeComplete and OnOpponentHitBall pass control
 * between the sides through shared fields such as currentHitter, currentHitterHolder,
 * currentTargetPosition and ballLaunchPosition. Each method reads the values the previous step
 * wrote, so the order in which they are called matters.
 */
using UnityEngine;

/// <summary>
/// Doubles version of GameplayController that overrides its hooks so each of them acts on four
/// characters instead of two.
/// </summary>
public class DoubleGameplayController2 : GameplayController {

	private GameObject player, coPlayer, opponent, coOpponent;
	private PlayerAI playerAI, coPlayerAI;
	private OpponentAI opponentAI, coOpponentAI;
	private CharDataHolder playerHolder, coPlayerHolder, opponentHolder, coOpponentHolder;
	private CharAnimator playerAnimator, coPlayerAnimator, opponentAnimator, coOpponentAnimator;

	private DoubleFormationController doubleFormationController;
	/// <summary>
	/// Side sign of the character the current AI hitter aims at; OpponentMovetoHitBall sets it to
	/// playerPositionSign and passes it to OnActiveSuperShot.
	/// </summary>
	private int currPositionSign;
	/// <summary>
	/// Fixed to negativeSign for the human side at the end of every InitPlayer call.
	/// </summary>
	private int playerPositionSign;
	/// <summary>
	/// Fixed to positiveSign for the AI side; OnDoubleSwipeComplete passes it to OnActiveSuperShot
	/// as the side a human supershot aims at.
	/// </summary>
	private int opponentPositionSign;
	/// <summary>
	/// Human character picked by SetCurrentHitterPlayer; OnSwipeComplete and OnPlayerHitBall hit
	/// the shuttle through it.
	/// </summary>
	private PlayerAI currentHitterPlayer;
	/// <summary>
	/// AI character picked by OpponentMovetoHitBall or SetCurrentHitterAI; OnOpponentHitBall serves
	/// or hits through it.
	/// </summary>
	private OpponentAI currentHitterOpponent;
	private CharAnimator currentAnimator;
	/// <summary>
	/// currentHitterHolder supplies the stamina charged for each hit. currentOpponentHolder
	/// supplies the receiving side's data to the AI shot calculation and is only ever set to
	/// playerHolder.
	/// </summary>
	private CharDataHolder currentHitterHolder, currentOpponentHolder;
	private bool isAlreadySwipe;

	// Name Frame
	private GameObject playerName, coPlayerName, opponentName, coOpponentName;

	// Update is called once per frame
	void Update () {
		// Runs the shared per-frame logic before the debug keys, so a forced round end acts on an
		// already updated state.
		base.Update();
		
		RunDebugMode();
	}

	/// <summary>
	/// Spawns one character and wires it in by its role; the caller makes one call per role.
	/// PLAYER2 takes the AI branch and is initialised as PlayerType.AI. Human characters spawn at
	/// AIData.neSpawnPos with negativeSign, and AI characters spawn at AIData.poSpawnPos with
	/// positiveSign.
	/// </summary>
	public override void InitPlayer(GameObject _charModel, CharacterData _charData, PlayerType _playerType)
	{
		switch(_playerType)
		{
		case PlayerType.PLAYER:
			player = (GameObject)Instantiate(_charModel, AIData.neSpawnPos ,Quaternion.identity);
			player.name = "Player";
			playerHolder = player.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
			playerHolder.Init(PlayerType.PLAYER,_charData, areaCheckerHandler, negativeSign, true);
			playerAnimator = playerHolder.CharAnimator;
			playerAI = playerHolder.PlayerAIController;
			playerAnimator.SetToPlayerType(true, true);
			// In assist mode this adds guides: a glow and swipe guide once the supershot gauge is
			// full, and a smash guide while slow motion is on if a smash is possible.
			if(isAssist)
			{
				playerHolder.AddSupershotFullEvent(()=>{
					inGameView.ActiveSupershotGlowing(true);
					supershotGuide.StartGuide(Vector3.forward * 30f, 0.3f, 0.2f);
				});
				playerAnimator.OnEnteringSlowMo += ()=>{
					isCanSmash = playerAnimator.CheckIfCanSmash();
					// Reads coPlayerAnimator, so this handler needs the COPLAYER branch to have
					// run before slow motion first starts.
					isCanSmash = coPlayerAnimator.CheckIfCanSmash();
					if(isCanSmash)
					{
						smashGuide.StartGuide(Vector3.forward * 70f, 0.3f, 0.2f);
					}
				};
				playerAnimator.OnExitingSlowMo += smashGuide.StopGuide;
			}

			// The name frame is parented to the character so it follows it. Human-side frames use
			// one local offset, and AI-side frames use another plus a 180 degree yaw so they face
			// the same way.
			playerName = (GameObject)Instantiate(nameFrame);
			playerName.transform.parent = player.transform;
			playerName.transform.localPosition = new Vector3(0.65f,1.73f,0.16f);
			playerName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Full");

			playerAI.SetRotation(negativeSign);
			// Moved to a distant fixed position right after spawning.
			player.transform.position = new Vector3(999f,999f,-999f);

			// Only the human player's supershot and stamina drive the HUD bars, so the coPlayer's
			// values are not shown.
			playerHolder.SuperShot.OnValueChanged += inGameView.UpdateSupershotFill;
			playerHolder.Stamina.OnValueChanged += inGameView.UpdateStaminaFill;
			// The gauge starts full when PlayerDataManager reports a supershot stock above zero.
			if(PlayerDataManager.Instance.Supershot > 0)
			{
				playerHolder.SuperShot.Increment(100f);
			}
			else
			{
				playerHolder.SuperShot.Decrement(0f,100f);
			}
			// The stamina button always refills the main human character, never the coPlayer.
			inGameView.OnStaminaBtnClicked +=()=>{
				OnIncreaseStamina(playerHolder, true);
			};
			break;
		case PlayerType.COPLAYER:
			coPlayer = (GameObject)Instantiate(_charModel, AIData.neSpawnPos ,Quaternion.identity);
			coPlayer.name = "CoPlayer";
			coPlayerHolder = coPlayer.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
			coPlayerHolder.Init(PlayerType.COPLAYER, _charData, areaCheckerHandler, negativeSign, true);
			coPlayerAnimator = coPlayerHolder.CharAnimator;
			coPlayerAI = coPlayerHolder.PlayerAIController;
			coPlayerAnimator.SetToPlayerType(true, true);

			coPlayerName = (GameObject)Instantiate(nameFrame);
			coPlayerName.transform.parent = coPlayer.transform;
			coPlayerName.transform.localPosition = new Vector3(0.65f,1.73f,0.16f);
			coPlayerName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Full");

			coPlayerAI.SetRotation(negativeSign);
			coPlayer.transform.position = new Vector3(999f,999f,-999f);
			break;	
		case PlayerType.PLAYER2:
		case PlayerType.AI:
			opponent = (GameObject)Instantiate(_charModel, AIData.poSpawnPos ,Quaternion.identity);
			opponent.name = "Opponent";
			opponentHolder = opponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
			opponentHolder.Init(PlayerType.AI,_charData, areaCheckerHandler, positiveSign, true);
			opponentAnimator = opponentHolder.CharAnimator;
			opponentAI = opponentHolder.OpponentAIController;

			opponentName = (GameObject)Instantiate(nameFrame);
			opponentName.transform.parent = opponent.transform;
			opponentName.transform.localPosition = new Vector3(-0.73f,1.74f,0.1f);
			opponentName.transform.localEulerAngles = new Vector3(0,180f,0);
			opponentName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Full");

			opponentAI.SetRotation(positiveSign);
			opponent.transform.position = new Vector3(999f,999f,999f);
			break;
		case PlayerType.COAI:
			coOpponent = (GameObject)Instantiate(_charModel, AIData.poSpawnPos ,Quaternion.identity);
			coOpponent.name = "CoOpponent";
			coOpponentHolder = coOpponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
			coOpponentHolder.Init(PlayerType.COAI,_charData, areaCheckerHandler, positiveSign, true);
			coOpponentAnimator = coOpponentHolder.CharAnimator;
			coOpponentAI = coOpponentHolder.OpponentAIController;

			coOpponentName = (GameObject)Instantiate(nameFrame);
			coOpponentName.transform.parent = coOpponent.transform;
			coOpponentName.transform.localPosition = new Vector3(-0.73f,1.74f,0.1f);
			coOpponentName.transform.localEulerAngles = new Vector3(0,180f,0);
			coOpponentName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Full");

			coOpponentAI.SetRotation(positiveSign);
			coOpponent.transform.position = new Vector3(999f,999f,999f);
			break;
		}

		// Both signs are rewritten on each call with the same values, so the order of the four
		// calls does not change them.
		playerPositionSign = negativeSign;
		opponentPositionSign = positiveSign;
	}

	public override void InitEventListener ()
	{
		AddEventListener();
	}

	/// <summary>
	/// Needs the PLAYER and AI characters already spawned, because the camera follows the player
	/// and frames the close-up on player and opponent.
	/// </summary>
	public override void InitCamera()
	{
		CameraManager.instance.SetTarget(player);
		CameraManager.instance.SetBallTarget(ball);
		CameraManager.instance.SetupCloseUpCamera(player, opponent);
	}

	/// <summary>
	/// Serve side follows the parity of the score, and the opposite service box becomes the active
	/// target. For example, a score of 4 gives LEFT and enables "ServiceRight", and a score of 3
	/// gives RIGHT and enables "ServiceLeft".
	/// </summary>
	public override void ResetServicePosition(int _score)
	{
		if(_score % 2 == 0)
		{
			servingSide = ServeSide.LEFT;
			areaCheckerHandler.TriggerColliderOnOff(true, "ServiceRight");
			areaCheckerHandler.SetCurrentServiceBounds("ServiceRight");
		}
		else
		{
			servingSide = ServeSide.RIGHT;
			areaCheckerHandler.TriggerColliderOnOff(true, "ServiceLeft");
			areaCheckerHandler.SetCurrentServiceBounds("ServiceLeft");
		}
	}

	/// <summary>
	/// Gives the turn to exactly one of the four characters, the current starter, and puts the
	/// serve indicator 2.2 units above it. A starter outside these four cases, such as PLAYER2,
	/// changes neither turns nor indicator.
	/// </summary>
	public override void ResetStarter()
	{
		playerAI.SetServe(isServing);
		coPlayerAI.SetServe(isServing);
		opponentAI.SetServe(isServing);
		coOpponentAI.SetServe(isServing);

		switch(currentStarter)
		{
		case PlayerType.PLAYER:
			playerAI.SetTurn(true);
			coPlayerAI.SetTurn(false);
			opponentAI.SetTurn(false);
			coOpponentAI.SetTurn(false);
			serveIndicator.transform.position = new Vector3(player.transform.position.x, 2.2f,player.transform.position.z);
			break;
		case PlayerType.COPLAYER:
			playerAI.SetTurn(false);
			coPlayerAI.SetTurn(true);
			opponentAI.SetTurn(false);
			coOpponentAI.SetTurn(false);
			serveIndicator.transform.position = new Vector3(coPlayer.transform.position.x, 2.2f,coPlayer.transform.position.z);
			break;
		case PlayerType.AI:
			playerAI.SetTurn(false);
			coPlayerAI.SetTurn(false);
			opponentAI.SetTurn(true);
			coOpponentAI.SetTurn(false);
			serveIndicator.transform.position = new Vector3(opponent.transform.position.x, 2.2f,opponent.transform.position.z);
			break;
		case PlayerType.COAI:
			playerAI.SetTurn(false);
			coPlayerAI.SetTurn(false);
			opponentAI.SetTurn(false);
			coOpponentAI.SetTurn(true);
			serveIndicator.transform.position = new Vector3(coOpponent.transform.position.x, 2.2f,coOpponent.transform.position.z);
			break;
		}

		// Name frames are detached while the receiving side turns toward the ball, so they do not
		// turn with their characters. They are then re-attached at their usual offsets.
		playerName.transform.parent = null;
		coPlayerName.transform.parent = null;
		opponentName.transform.parent = null;
		coOpponentName.transform.parent = null;
		if(currentStarter == PlayerType.PLAYER || currentStarter == PlayerType.COPLAYER)
		{
			opponentAI.SetRotationtoGO(ball);
			coOpponentAI.SetRotationtoGO(ball);
		}
		else if(currentStarter == PlayerType.AI || currentStarter == PlayerType.COAI)
		{
			playerAI.SetRotationtoGO(ball);
			coPlayerAI.SetRotationtoGO(ball);
		}

		playerName.transform.parent = player.transform;
		playerName.transform.localPosition = new Vector3(0.65f,1.73f,0.16f);
		coPlayerName.transform.parent = coPlayer.transform;
		coPlayerName.transform.localPosition = new Vector3(0.65f,1.73f,0.16f);
		opponentName.transform.parent = opponent.transform;
		opponentName.transform.localPosition = new Vector3(-0.73f,1.74f,0.1f);
		coOpponentName.transform.parent = coOpponent.transform;
		coOpponentName.transform.localPosition = new Vector3(-0.73f,1.74f,0.1f);
	}

	/// <summary>
	/// Each animator is stopped, its root movement turned off and then restarted, so every
	/// character starts the point from a fresh animation state.
	/// </summary>
	public override void ResetAnimation()
	{
		playerAnimator.StopAnimation();
		playerAnimator.TurnOffMovement();
		playerAnimator.StartAnimation();

		coPlayerAnimator.StopAnimation();
		coPlayerAnimator.TurnOffMovement();
		coPlayerAnimator.StartAnimation();

		opponentAnimator.StopAnimation();
		opponentAnimator.TurnOffMovement();
		opponentAnimator.StartAnimation();

		coOpponentAnimator.StopAnimation();
		coOpponentAnimator.TurnOffMovement();
		coOpponentAnimator.StartAnimation();
	}

	public override void ResetCenterPosition ()
	{
		doubleFormationController.SetFormation();
	}

	/// <summary>
	/// Puts the real ball at the starter's serve position and shows that character's in-hand fake
	/// ball until a hit hides it.
	/// </summary>
	public override void ResetBallPosition()
	{
		switch(currentStarter)
		{
		case PlayerType.PLAYER:
			ballScript.SetPosition(playerAI.GetServePosition());
			playerHolder.ActiveFakeBall(true);
			break;
		case PlayerType.AI:
			ballScript.SetPosition(opponentAI.GetServePosition());
			opponentHolder.ActiveFakeBall(true);
			break;
		case PlayerType.COPLAYER:
			ballScript.SetPosition(coPlayerAI.GetServePosition());
			coPlayerHolder.ActiveFakeBall(true);
			break;
		case PlayerType.COAI:
			ballScript.SetPosition(coOpponentAI.GetServePosition());
			coOpponentHolder.ActiveFakeBall(true);
			break;
		}
		
		ballScript.transform.rotation = Quaternion.Euler(90f,180f,90f);
	}

	/// <summary>
	/// Every animator reports hits, serves and supershot charge to the same handlers; the character
	/// involved is later resolved through currentHitter and currentSender.
	/// </summary>
	public void AddEventListener()
	{
		base.AddEventListener();
		// Player
		playerAnimator.OnBallHit += OnBallHit;
		coPlayerAnimator.OnBallHit += OnBallHit;
		opponentAnimator.OnBallHit += OnBallHit;
		coOpponentAnimator.OnBallHit += OnBallHit;
		
		playerAnimator.OnBallServe += OnServeShuttlecock;
		coPlayerAnimator.OnBallServe += OnServeShuttlecock;
		opponentAnimator.OnBallServe += OnServeShuttlecock;
		coOpponentAnimator.OnBallServe += OnServeShuttlecock;

		playerAnimator.OnSuperShotCharge += OnUpdateSuperhotValue;
		coPlayerAnimator.OnSuperShotCharge += OnUpdateSuperhotValue;
		opponentAnimator.OnSuperShotCharge += OnUpdateSuperhotValue;
		coOpponentAnimator.OnSuperShotCharge += OnUpdateSuperhotValue;
		
		// Swipes are blocked only while a human-side hit animation plays; AI animations do not
		// touch input.
		playerAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;
		coPlayerAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;

		// Other
		OnBallHitNet += TouchGroundAnim;
		// When a smash is announced, both human characters enter their defensive slow motion.
		OnSmashing += playerAnimator.TriggerDefendSlowMo;
		OnSmashing += coPlayerAnimator.TriggerDefendSlowMo;
	}

	/// <summary>
	/// Unsubscribes the handlers that AddEventListener subscribed, for the handlers listed here.
	/// </summary>
	public void RemoveEventListerner()
	{
		RemoveEventListener();
		// Player
		playerAnimator.OnBallHit -= OnBallHit;
		coPlayerAnimator.OnBallHit -= OnBallHit;
		opponentAnimator.OnBallHit -= OnBallHit;
		coOpponentAnimator.OnBallHit -= OnBallHit;
		
		playerAnimator.OnBallServe -= OnServeShuttlecock;
		coPlayerAnimator.OnBallServe -= OnServeShuttlecock;
		opponentAnimator.OnBallServe -= OnServeShuttlecock;
		coOpponentAnimator.OnBallServe -= OnServeShuttlecock;

		// Animator Behaviour
		playerAnimator.OnHitAnimationRunning -= inputHandler.DisableSwipe;
		coPlayerAnimator.OnHitAnimationRunning -= inputHandler.DisableSwipe;

		// Other
		OnBallHitNet -= TouchGroundAnim;
		OnSmashing -= playerAnimator.TriggerDefendSlowMo;
		OnSmashing -= coPlayerAnimator.TriggerDefendSlowMo;
	}

	/// <summary>
	/// Makes the starter the current hitter before the turn check and the AI serve, which both read
	/// it.
	/// </summary>
	public override void OnStartGame()
	{
		currentHitter = currentStarter;
		CheckPlayerTurn();
		OnAIServeBall();

		playerName.SetActive(true);
		coPlayerName.SetActive(true);
		opponentName.SetActive(true);
		coOpponentName.SetActive(true);
	}

	/// <summary>
	/// Starts an immediate serve timer only for an AI starter; human starters serve by swiping.
	/// </summary>
	public override void OnAIServeBall()
	{
		switch(currentStarter)
		{
		case PlayerType.AI:
			opponentAI.StartServeTimer(0f);
			break;
		case PlayerType.COAI:
			coOpponentAI.StartServeTimer(0f);
			break;
		}
	}

	public override void TouchGroundAnim()
	{
		playerAnimator.StopAnimation();
		coPlayerAnimator.StopAnimation();
		opponentAnimator.StopAnimation();
		coOpponentAnimator.StopAnimation();
	}

	/// <summary>
	/// Plays win or loss poses on all four characters. The losing side's lead holder gains
	/// AIData.lose supershot charge. On the human side this happens only when PlayerDataManager has
	/// no supershot stock, since InitPlayer already filled the gauge when it had some.
	/// </summary>
	public override void RoundOverAnim(PlayerType _winner)
	{
		playerAnimator.StopAnimation();
		coPlayerAnimator.StopAnimation();
		opponentAnimator.StopAnimation();
		coOpponentAnimator.StopAnimation();
		
		if(_winner == PlayerType.PLAYER || _winner == PlayerType.COPLAYER)
		{
			playerAnimator.PlayWinningPoint();
			coPlayerAnimator.PlayWinningPoint();
			opponentAnimator.PlayLosingPoint();
			coOpponentAnimator.PlayLosingPoint();

			opponentHolder.SuperShot.Increment(AIData.lose);
		}
		else if(_winner == PlayerType.AI || _winner == PlayerType.COAI)
		{
			playerAnimator.PlayLosingPoint();
			coPlayerAnimator.PlayLosingPoint();
			opponentAnimator.PlayWinningPoint();
			coOpponentAnimator.PlayWinningPoint();

			if(PlayerDataManager.Instance.Supershot <= 0)
			{
				playerHolder.SuperShot.Increment(AIData.lose);
			}
		}
	}

	/// <summary>
	/// Same detach, rotate and re-attach order as ResetStarter, so name frames keep their offsets
	/// while rotations reset. Names and the serve indicator are then hidden for the rally.
	/// </summary>
	public override void OnServeComplete()
	{
		playerName.transform.parent = null;
		coPlayerName.transform.parent = null;
		opponentName.transform.parent = null;
		coOpponentName.transform.parent = null;
		playerAI.ResetRotation();
		coPlayerAI.ResetRotation();
		opponentAI.ResetRotation();
		coOpponentAI.ResetRotation();
		playerName.transform.parent = player.transform;
		playerName.transform.localPosition = new Vector3(0.65f,1.73f,0.16f);
		coPlayerName.transform.parent = coPlayer.transform;
		coPlayerName.transform.localPosition = new Vector3(0.65f,1.73f,0.16f);
		opponentName.transform.parent = opponent.transform;
		opponentName.transform.localPosition = new Vector3(-0.73f,1.74f,0.1f);
		coOpponentName.transform.parent = coOpponent.transform;
		coOpponentName.transform.localPosition = new Vector3(-0.73f,1.74f,0.1f);

		playerAI.SetServe(isServing);
		coPlayerAI.SetServe(isServing);
		opponentAI.SetServe(isServing);
		coOpponentAI.SetServe(isServing);
		playerAI.TurnOnAnimatorMovement();
		coPlayerAI.TurnOnAnimatorMovement();
		opponentAI.TurnOnAnimatorMovement();
		coOpponentAI.TurnOnAnimatorMovement();
			
		// Ui Set Player Name
		playerName.SetActive(false);
		coPlayerName.SetActive(false);
		opponentName.SetActive(false);
		coOpponentName.SetActive(false);

		serveIndicator.SetActive(false);
	}

	/// <summary>
	/// Called when a human hit lands, after OnSwipeComplete has chosen currentHitterHolder,
	/// currentHitterPlayer and ballLaunchPosition.
	/// </summary>
	public override void OnPlayerHitBall()
	{
		isAlreadyServe = true;
		playerHolder.ActiveFakeBall(false);
		opponentHolder.ActiveFakeBall(false);
		coPlayerHolder.ActiveFakeBall(false);
		coOpponentHolder.ActiveFakeBall(false);

		// A supershot launches from its own start point and resets ball speed. A normal hit
		// launches from the swiped launch point and costs the hitter stamina.
		if(isSuperShot)
		{
			ballScript.SetPosition(superShot.StartPosition);
			superShot.OnSuperShotHit();
			ballScript.ResetMoveSpeed();
		}
		else
		{
			ballScript.SetPosition(ballLaunchPosition);
			staminaDecrementValue = GetDecrementValue(playerAI.BallType);
			currentHitterHolder.Stamina.Decrement(staminaDecrementValue,100f);
			currentHitterPlayer.HitShuttlecock();
		}

		// Formation changes for the shot just played before the target is read, so the new
		// formation exists when a receiver is chosen by ball position.
		doubleFormationController.ChangeFormationByBallType(ballScript.GetCurrentMovementType(), currentHitter);

		currentTargetPosition = ballScript.GetTargetPosition();
		currentMovementType = ballScript.GetCurrentMovementType();
		// The landing marker sits at y 0.01, just above the court at the target.
		marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);
		currentSender = currentHitter;
		// Both AI characters get the turn; one is chosen to hit just below.
		playerAI.SetTurn(false);
		coPlayerAI.SetTurn(false);
		opponentAI.SetTurn(true);
		coOpponentAI.SetTurn(true);
		
		if(!isServing)
		{
			// If the human side started and this is the serve, the formation controller names the
			// receiver for that starter. Otherwise the AI closest by formation to the landing
			// point returns the shot.
			if(isServe && (currentStarter == PlayerType.PLAYER || currentStarter == PlayerType.COPLAYER))
			{
				currentHitter = doubleFormationController.GetServePlayerByPlayerType(currentStarter);
			}
			else
			{
				currentHitter = doubleFormationController.GetPlayerTypeByBallPosition(currentTargetPosition);
			}

			OpponentMovetoHitBall(currentHitter);
		}
		inputHandler.Reset();
	}

	/// <summary>
	/// Sets which AI character returns the ball and starts its shot. The previous hitter's fake
	/// ball is hidden first, before currentHitterHolder is replaced.
	/// </summary>
	public void OpponentMovetoHitBall(PlayerType _hitter)
	{
		currentHitterHolder.ActiveFakeBall(false);
		switch(_hitter)
		{
		case PlayerType.AI:
			opponentAI.SetBallData();
			currentHitterOpponent = opponentAI;
			currentAnimator = opponentAnimator;
			currentHitterHolder = opponentHolder;
			currentOpponentHolder = playerHolder;
			currPositionSign = playerPositionSign;
			break;
		case PlayerType.COAI:
			coOpponentAI.SetBallData();
			currentHitterOpponent = coOpponentAI;
			currentAnimator = coOpponentAnimator;
			currentHitterHolder = coOpponentHolder;
			currentOpponentHolder = playerHolder;
			currPositionSign = playerPositionSign;
			break;
		}

		// The AI team's supershot gauge is held on opponentHolder for both AI characters, just as
		// OnUpdateSuperhotValue and RoundOverAnim only charge opponentHolder. If the gauge is full
		// and the stat roll allows it, the AI answers with a supershot and the normal shot is
		// skipped.
		if(opponentHolder.SuperShot.IsFull && currentHitterOpponent.GetSuperShotByStat(opponentHolder.CharData))
		{
			OnActiveSuperShot(opponentHolder, currentHitterHolder, currentHitterOpponent.transform.position, currPositionSign);
			return;
		}
		
		// Against an incoming attack supershot the AI counters only with a full gauge. Against a
		// defensive supershot it clears the flag and plays a normal return.
		if(isSuperShot)
		{
			if(superShot.IsAttack && opponentHolder.SuperShot.IsFull)
			{
				OnActiveSuperShot(opponentHolder, currentHitterHolder, currentHitterOpponent.transform.position, currPositionSign);
				return;
			}
			else if(superShot.IsDefend)
			{
				isSuperShot = false;
				currentHitterOpponent.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, currentHitterHolder.CharData, currentOpponentHolder.CharData);
				ballLaunchPosition = currentAnimator.GetBallLaunchPosition();
			}
		}
		else
		{
			currentHitterOpponent.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, currentHitterHolder.CharData, currentOpponentHolder.CharData);
			ballLaunchPosition = currentAnimator.GetBallLaunchPosition();
		}
	}

	/// <summary>
	/// Called when an AI hit lands. Swipe stays off until the ball data is set, and then the turn
	/// passes to both human characters.
	/// </summary>
	public override void OnOpponentHitBall()
	{
		inputHandler.DisableSwipe();
		playerHolder.ActiveFakeBall(false);
		opponentHolder.ActiveFakeBall(false);
		coPlayerHolder.ActiveFakeBall(false);
		coOpponentHolder.ActiveFakeBall(false);

		if(isSuperShot)
		{
			ballScript.SetPosition(superShot.StartPosition);
			superShot.OnSuperShotHit();
			ballScript.ResetMoveSpeed();
		}
		else
		{
			// The first AI shot of a point is the serve toward servingSide. Later shots are rally
			// hits that also update the formation.
			if(!isAlreadyServe)
			{
				SetCurrentHitterAI();
				currentHitterOpponent.AIServeShuttlecock(servingSide);
				isAlreadyServe = true;
			}
			else
			{
				currentHitterOpponent.HitShuttlecock();
				doubleFormationController.ChangeFormationByBallType(ballScript.GetCurrentMovementType(), currentHitter);
			}
			staminaDecrementValue = GetDecrementValue(currentHitterOpponent.GetOpponentAIBallType());
			currentHitterHolder.Stamina.Decrement(staminaDecrementValue,100f);
		}
		
		playerAI.SetBallData();
		coPlayerAI.SetBallData();
		
		currentTargetPosition = ballScript.GetTargetPosition();
		currentMovementType = ballScript.GetCurrentMovementType();
		marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);
		currentSender = currentHitter;
		// Set to PLAYER as a side marker only; OnSwipeComplete later picks the actual human hitter
		// by formation or ball position.
		currentHitter = PlayerType.PLAYER;
		
		playerAI.SetTurn(true);
		coPlayerAI.SetTurn(true);
		opponentAI.SetTurn(false);
		coOpponentAI.SetTurn(false);
	}

	/// <summary>
	/// While an attack supershot is in flight, swipes are ignored.
	/// </summary>
	public override void OnSwipeComplete()
	{
		if(superShot.IsAttack) { return; }

		// On a serve the human side hits as the starter itself, or, if the AI served, as the
		// receiver the formation controller names. In a rally the hitter is chosen by the ball's
		// target position.
		if(isServe)
		{
			if(currentStarter == PlayerType.AI || currentStarter == PlayerType.COAI)
			{
				currentHitter = doubleFormationController.GetServePlayerByPlayerType(currentStarter);
			}
			else{
				currentHitter = currentStarter;
			}
		}
		else
		{
			currentHitter = doubleFormationController.GetPlayerTypeByBallPosition(currentTargetPosition);
		}

		SetCurrentHitterPlayer();

		isAlreadySwipe = true;
		isSuperShot = false;
		superShot.Reset();
		currentSwipeType = inputHandler.MSwipeType;

		currentSwipeData = inputHandler.SwipeDataList;

		Vector3 ballTarget = Vector3.zero;
		Vector3 ballLaunch = Vector3.zero;
		Ball.MovementType ballMovement = Ball.MovementType.None;

		// A server launches from its serve hold point. Other hits launch from the animator's
		// contact point, and only these are checked for smash eligibility.
		if(isServing){ 
			ballLaunch = currentAnimator.GetServerBallPosition();
		}  
		else{
			isCanSmash = currentAnimator.CheckIfCanSmash();
			ballLaunch = currentAnimator.GetBallLaunchPosition();
		}

		// Turns the swipe into launch point, target and movement type aimed at the positiveSign
		// (AI) side. The target is then adjusted for out-of-bounds handling with the hitter's
		// character data.
		GetBallData(ref ballLaunch, ref ballTarget, ref ballMovement, currentHitterHolder, positiveSign);

		ballTarget = currentHitterPlayer.OutOfBoundBallTargetPos(ballTarget, ballMovement, currentHitterHolder.CharData);

		currentHitterPlayer.PlayerHitShuttlecock(ballMovement == Ball.MovementType.BackSmash);

		// Back smashes scale ball speed by the hitter's Offense stat.
		if(currentHitterPlayer.BallType == Ball.MovementType.BackSmash)
		{
			ballScript.SmashMutiplier = GetSmashMultiplier(currentHitterHolder.CharData.Offense);
		}
		
		playerAnimator.StopSlowMo();
		coPlayerAnimator.StopSlowMo();

		// Stored for OnPlayerHitBall, which launches the ball from ballLaunchPosition when the hit
		// animation lands.
		currentTargetPosition = ballTarget;
		ballLaunchPosition = ballLaunch;
		currentMovementType = ballMovement;
	}

	/// <summary>
	/// Double swipe asks for a human supershot. When OnActiveSuperShot does not set isSuperShot,
	/// for example on a serve, it falls back to a normal swipe.
	/// </summary>
	public override void OnDoubleSwipeComplete ()
	{
		inputHandler.DisableSwipe();
		
		currentHitter = doubleFormationController.GetPlayerTypeByBallPosition(currentTargetPosition);
		
		SetCurrentHitterPlayer();
		
		// Any hitter other than PLAYER resolves to the coPlayer object.
		GameObject hitter =  currentHitter == PlayerType.PLAYER ? player : coPlayer;
		
		if(!isServing)
		{
			OnActiveSuperShot(playerHolder, currentHitterHolder, hitter.transform.position, opponentPositionSign);
		}
		
		if(isSuperShot)
		{
			coPlayerAnimator.InterruptPlayAnimation();
			playerAnimator.StopSlowMo();
			
			inputHandler.DisableSwipe();
		}
		else
		{
			OnSwipeComplete();
		}

	}

	/// <summary>
	/// Serve formation comes first, because GetServePlayer reads the formation it sets.
	/// </summary>
	public override void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score)
	{
		doubleFormationController.CheckAndSetServeFormation(_type, _score, _firstRound);
		currentStarter = doubleFormationController.GetServePlayer();
	}

	/// <summary>
	/// Must run after all four InitPlayer calls, because it passes all four objects to the
	/// formation controller found by scene name. The score labels join the two short names of each
	/// team with "/".
	/// </summary>
	public override void OnPlayerLoadComplete()
	{
		doubleFormationController = GameObject.Find("DoubleFormationController").GetComponent<DoubleFormationController>();
		doubleFormationController.Init(player, coPlayer, opponent, coOpponent);
		
		inGameView.player1Name.text = LanguageManager.Instance.GetText(playerHolder.CharData.FullName + "_Short") + "/" + LanguageManager.Instance.GetText(coPlayerHolder.CharData.FullName + "_Short");
		inGameView.player2Name.text = LanguageManager.Instance.GetText(opponentHolder.CharData.FullName + "_Short") + "/" + LanguageManager.Instance.GetText(coOpponentHolder.CharData.FullName + "_Short");
	}

	/// <summary>
	/// Collapses team members to one type per side before the shared scoring runs. For example, a
	/// sender of COPLAYER becomes PLAYER, and a hitter of COAI becomes currentOpponent.
	/// </summary>
	public override void OnPreTouchGround ()
	{
		currentSender = currentSender == PlayerType.COPLAYER || currentSender == PlayerType.PLAYER ? PlayerType.PLAYER : currentOpponent ;
		currentHitter = currentHitter == PlayerType.COPLAYER || currentHitter == PlayerType.PLAYER ? PlayerType.PLAYER : currentOpponent ;

		OnTouchGround();
	}

	/// <summary>
	/// Only in debug builds: Q ends the round as a human-side win and W as an AI-side win. Both
	/// first idle all four characters and clear their serve state.
	/// </summary>
	public override void RunDebugMode()
	{
		if(Debug.isDebugBuild)
		{
			if(Input.GetKeyUp(KeyCode.Q))
			{
				isTaptoStart = false;
				
				playerHolder.CharAnimator.ForceIdle();
				coPlayerHolder.CharAnimator.ForceIdle();
				opponentHolder.CharAnimator.ForceIdle();
				coOpponentHolder.CharAnimator.ForceIdle();
				
				playerAI.SetServe(false);
				coPlayerAI.SetServe(false);
				opponentAI.SetServe(false);
				coOpponentAI.SetServe(false);
				
				RoundOver(PlayerType.PLAYER);
			}
			
			if(Input.GetKeyUp(KeyCode.W))
			{
				isTaptoStart = false;
				playerHolder.CharAnimator.ForceIdle();
				coPlayerHolder.CharAnimator.ForceIdle();
				opponentHolder.CharAnimator.ForceIdle();
				coOpponentHolder.CharAnimator.ForceIdle();
				
				playerAI.SetServe(false);
				coPlayerAI.SetServe(false);
				opponentAI.SetServe(false);
				coOpponentAI.SetServe(false);
				
				RoundOver(PlayerType.AI);
			}
		}
	}

	public override void RemovePlayerData()
	{
		Destroy(player);
		Destroy(coPlayer);
		Destroy(opponent);
		Destroy(coOpponent);

	}

	/// <summary>
	/// Moves all four characters to the default position and refills stamina for the two AI
	/// characters only.
	/// </summary>
	public override void RepositionPlayerData()
	{
		player.transform.position = AIData.objDefaultPosition;
		opponent.transform.position = AIData.objDefaultPosition;
		coPlayer.transform.position = AIData.objDefaultPosition;
		coOpponent.transform.position = AIData.objDefaultPosition;

		opponentHolder.Stamina.Increment(100f);
		coOpponentHolder.Stamina.Increment(100f);
	}

	/// <summary>
	/// For AI hitters this also starts their shot. For human hitters it only points
	/// currentHitterPlayer and currentAnimator at them.
	/// </summary>
	public void RandomAIHitter()
	{
		switch(currentHitter)
		{
		case PlayerType.AI:
			opponentAI.SetBallData();
			opponentAI.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, opponentHolder.CharData);

			currentHitterOpponent = opponentAI;
			currentAnimator = opponentAnimator;
			break;
		case PlayerType.COAI:
			coOpponentAI.SetBallData();
			coOpponentAI.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, coOpponentHolder.CharData);
			
			currentHitterOpponent = coOpponentAI;
			currentAnimator = coOpponentAnimator;
			break;
		case PlayerType.PLAYER:
			currentHitterPlayer = playerAI;
			currentAnimator = playerAnimator;
			break;
		case PlayerType.COPLAYER:
			currentHitterPlayer = coPlayerAI;
			currentAnimator = coPlayerAnimator;
			break;
		}
	}

	/// <summary>
	/// Points the AI-side current-hitter fields at currentHitter. Any other value leaves the
	/// previous selection in place.
	/// </summary>
	public void SetCurrentHitterAI()
	{
		switch(currentHitter)
		{
		case PlayerType.AI:
			currentHitterOpponent = opponentAI;
			currentAnimator = opponentAnimator;
			currentHitterHolder = opponentHolder;
			break;
		case PlayerType.COAI:
			currentHitterOpponent = coOpponentAI;
			currentAnimator = coOpponentAnimator;
			currentHitterHolder = coOpponentHolder;
			break;
		}
	}

	/// <summary>
	/// Human-side counterpart of SetCurrentHitterAI. A non-human currentHitter leaves the previous
	/// selection unchanged.
	/// </summary>
	public void SetCurrentHitterPlayer()
	{
		switch(currentHitter)
		{
		case PlayerType.PLAYER:
			currentHitterPlayer = playerAI;
			currentAnimator = playerAnimator;
			currentHitterHolder = playerHolder;
			break;
		case PlayerType.COPLAYER:
			currentHitterPlayer = coPlayerAI;
			currentAnimator = coPlayerAnimator;
			currentHitterHolder = coPlayerHolder;
			break;
		}
	}

	/// <summary>
	/// Charges the sending team's supershot gauge on that team's lead holder by hit quality: 1
	/// gives AIData.poor, 2 gives good and 3 gives excellent. Any other value adds nothing.
	/// </summary>
	public void OnUpdateSuperhotValue(int _type)
	{
		switch(currentSender)
		{
		case PlayerType.PLAYER:
		case PlayerType.COPLAYER:
			if(_type == 1)
			{
				playerHolder.SuperShot.Increment(AIData.poor);
			}
			else if(_type == 2)
			{
				playerHolder.SuperShot.Increment(AIData.good);
			}
			else if(_type == 3)
			{
				playerHolder.SuperShot.Increment(AIData.excellent);
			}
			break;
		case PlayerType.AI:
		case PlayerType.COAI:
			if(_type == 1)
			{
				opponentHolder.SuperShot.Increment(AIData.poor);
			}
			else if(_type == 2)
			{
				opponentHolder.SuperShot.Increment(AIData.good);
			}
			else if(_type == 3)
			{
				opponentHolder.SuperShot.Increment(AIData.excellent);
			}
			break;
		}
	}

}
