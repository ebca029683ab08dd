/*
 * Runs a one-on-one match between a swipe-controlled player and an AI opponent, on top of the
 * shared GameplayController base. InitPlayer is called once per side to spawn that character and
 * wire its data holder, animator, AI and name frame. AddEventListener then routes the animators'
 * hit, serve and charge events back into this controller. A rally passes from OnSwipeComplete (the
 * player aims) to OnPlayerHitBall, which hands the turn to the opponent and, outside serving,
 * calls OpponentMovetoHitBall; OnOpponentHitBall gives the turn back. Shared fields such as
 * currentHitter, currentSender, currentTargetPosition and ballLaunchPosition carry each shot
 * between these steps, so both sides must be initialized before the camera, listener or reset
 * methods run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Timers;
using PlayerTags;

public class SingleGameplayController : GameplayController {

	//General
	private GameObject player, opponent;
	private PlayerAI playerAI;
	private OpponentAI opponentAI;
	private CharDataHolder playerHolder, opponentHolder;
	private CharAnimator playerAnimator, opponentAnimator;

	//Various
	private int playerPositionSign; 					//Player Sign
	private int opponentPositionSign; 					//Opponent Sign
	private string opponentServePos;
	private GameObject playerName, opponentName;
	private GameObject playerCircle;
	/// <summary>
	/// Looked up by scene path only when the opponent is initialized, and reset by RoundOverAnim at
	/// the end of each point.
	/// </summary>
	private AIComboController comboAI;

	/// <summary>
	/// Runs the base frame update, then keeps the player's slow motion stopped for as long as a
	/// supershot is in play.
	/// </summary>
	private void Update () {
		base.Update ();

		if (isSuperShot) playerAnimator.StopSlowMo();
	}

	#region IMPLEMENT INIT
	//Initialize Characters
	public override void InitPlayer(GameObject _charModel, CharacterData _charData, PlayerType _playerType) {
		switch(_playerType) {
			case PlayerType.PLAYER : {
				// The character spawns at its spawn point but is moved to a far off-court position
				// below, and stays there until ResetServicePosition places it.
				player = (GameObject) Instantiate(_charModel, AIData.neSpawnPos, Quaternion.identity);
				player.name = "Player";

				//Assign Data Holder
				playerHolder = player.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
				playerHolder.Init(PlayerType.PLAYER, _charData, areaCheckerHandler, 1, true);

				//Check if it Tournament, load char data
				if (DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT) {
					CustomizationLoad loader = player.GetComponent(typeof(CustomizationLoad)) as CustomizationLoad;
					loader.LoadCharacter(playerHolder.CharData);
				}

				//Setup Animator and Controller
				playerAnimator = playerHolder.CharAnimator;
				playerAI = playerHolder.PlayerAIController;
				playerAnimator.SetToPlayerType(true, true);

				//Set Assist
				if (isAssist) {
					playerHolder.AddSupershotFullEvent(delegate {
						inGameView.ActiveSupershotGlowing(true);
						supershotGuide.StartGuide(Vector3.forward*30, 0.3f, 0.2f);
					});

					playerAnimator.OnEnteringSlowMo += delegate {
						// Stored in the shared isCanSmash field, which OnSwipeComplete also
						// refreshes.
						isCanSmash = playerAnimator.CheckIfCanSmash();

						if(isCanSmash) {
							smashGuide.StartGuide(Vector3.forward*70, 0.3f, 0.2f);
						}
					};

					playerAnimator.OnExitingSlowMo += smashGuide.StopGuide;
				}

				inGameView.player1Name.text = _charData.FullName;

				// The same local offset is reapplied in ResetStarter and OnServeComplete whenever
				// the frame is reattached.
				playerName = GameObject.Instantiate(nameFrame) as GameObject;
				playerName.transform.parent = player.transform;
				playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);

				if (DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT) {
					playerName.transform.Find("Name").GetComponent<Text>().text = _charData.FullName;
				} else {
					playerName.transform.Find("Name").GetComponent<Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Full");
				}
				playerCircle = (GameObject) Instantiate(playerIndicator);
				playerCircle.transform.parent = player.transform;
				playerCircle.transform.localPosition = new Vector3 (0, 0.1f, 0);

				playerAI.SetRotation(negativeSign);
				player.transform.position = new Vector3(999, 999, -999);
				playerName.transform.parent = player.transform;

				//Initialize Supershot and Stamina
				playerHolder.SuperShot.OnValueChanged += inGameView.UpdateSupershotFill;
				playerHolder.Stamina.OnValueChanged += inGameView.UpdateStaminaFill;

				// The meter starts full (incremented by 100) when the player has a stored
				// supershot; otherwise Decrement is called with 0 and 100. RoundOverAnim follows
				// the same stored-supershot check.
				if (PlayerDataManager.Instance.Supershot > 0) {
					playerHolder.SuperShot.Increment(100);
				} else {
					playerHolder.SuperShot.Decrement(0,100);
				}
				// Each click of the stamina button calls OnIncreaseStamina for the player's
				// holder.
				inGameView.OnStaminaBtnClicked += delegate {
					OnIncreaseStamina(playerHolder, true);
				};

				//TapMove
				if(isTaptoMove) playerAnimator.SetToLegacyMovementMode();
				break;
			}
			// PLAYER2 shares this branch with AI, so the opponent's holder is initialized as
			// PlayerType.AI in both cases.
			case PlayerType.PLAYER2 :
			case PlayerType.AI : {
				comboAI = GameObject.Find("Scripts/AIBallController").GetComponent<AIComboController>();
				opponent = (GameObject) Instantiate(_charModel, AIData.poSpawnPos, Quaternion.identity);
				opponent.name = "Opponent";
				
				opponentHolder = opponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
				opponentHolder.Init(PlayerType.AI, _charData, areaCheckerHandler, 1, true);
				
				opponentAnimator = opponentHolder.CharAnimator;
				opponentAI = opponentHolder.OpponentAIController;

				inGameView.player2Name.text = _charData.FullName;
				
				opponentName = GameObject.Instantiate(nameFrame) as GameObject;
				opponentName.transform.parent = opponent.transform;
				opponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.1f);
				// The opponent's frame is offset to the other side and turned 180 degrees around Y
				// relative to the opponent.
				opponentName.transform.localEulerAngles = new Vector3(0, 180, 0);

				if (DataManager.Instance.GetCurrentGameMode() == GameMode.TOURNAMENT) {
					opponentName.transform.Find("Name").GetComponent<Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Full");
				} else {
					opponentName.transform.Find("Name").GetComponent<Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Full");
				}
				opponentAI.SetRotation(positiveSign);
				opponent.transform.position = new Vector3(999, 999, 999);

				break;
			}
		}

		// Runs after either branch, so the sides are fixed no matter which character was set up.
		playerPositionSign = negativeSign;
		opponentPositionSign = positiveSign;
	}

	//Initialize Listener
	public override void InitEventListener() {
		AddEventListener();
	}

	//Initialize Camera
	public override void InitCamera() {
		// Dereferences both characters, so both InitPlayer calls must have run first.
		CameraManager.instance.SetTarget (player);
		CameraManager.instance.SetBallTarget (ball);
		CameraManager.instance.SetupCloseUpCamera (player, opponent);
	}
	#endregion

	#region IMPLEMENT RESET
	//Set the service position
	public override void ResetServicePosition(int _score) {
		// Even scores serve from the right service courts and odd scores from the left. For
		// example, score 3 places both characters in the left positions, enables the ServiceLeft
		// bounds and sets servingSide to RIGHT. OnOpponentHitBall later passes servingSide to the
		// AI serve.
		if(_score%2 == 0) {
			playerAI.SetCharacterPosition(AIData.southRightServeicePosition);
			opponentAI.SetCharacterPosition(AIData.northRightServeicePosition);
			
			servingSide = ServeSide.LEFT;
			
			areaCheckerHandler.TriggerColliderOnOff(true, "ServiceRight");
			areaCheckerHandler.SetCurrentServiceBounds("ServiceRight");

		} else {
			playerAI.SetCharacterPosition(AIData.southLeftServicePosition);
			opponentAI.SetCharacterPosition(AIData.northLeftServicePosition);
			
			servingSide = ServeSide.RIGHT;
			
			areaCheckerHandler.TriggerColliderOnOff(true, "ServiceLeft");
			areaCheckerHandler.SetCurrentServiceBounds("ServiceLeft");
		}
	}

	//Set starter
	public override void ResetStarter() {
		playerAI.SetServe(isServing);
		opponentAI.SetServe(isServing);

		// Turn and serve indicator change only for PLAYER and AI. The indicator is placed 2.2
		// units up, above the starter.
		switch(currentStarter) {//Set player position on serving
			case PlayerType.PLAYER : 
				playerAI.SetTurn(true);
				opponentAI.SetTurn(false);
				serveIndicator.transform.position = new Vector3(player.transform.position.x, 2.2f, player.transform.position.z);
				break;
			case PlayerType.AI : 
				playerAI.SetTurn(false);
				opponentAI.SetTurn(true);
				serveIndicator.transform.position = new Vector3(opponent.transform.position.x, 2.2f, opponent.transform.position.z);
				break;
		}

		// The name frames are detached so the rotation calls below don't turn them with the
		// characters. They are then reattached at their fixed offsets.
		playerName.transform.parent = null;
		opponentName.transform.parent = null;

		// The side that receives faces the ball, and the server faces the other character.
		if (currentStarter == PlayerType.PLAYER || currentStarter == PlayerType.COPLAYER) {
			opponentAI.SetRotationtoGO(ball);
			playerAI.SetRotationtoGO(opponent);
		} else if (currentStarter == PlayerType.AI || currentStarter == PlayerType.COAI) {
			playerAI.SetRotationtoGO(ball);
			opponentAI.SetRotationtoGO(player);
		}

		playerName.transform.parent = player.transform;
		playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
		opponentName.transform.parent = opponent.transform;
		opponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.1f);
		serveIndicator.SetActive(true);
	}

	/// <summary>
	/// Restarts both animators with movement turned off; OnServeComplete turns movement back on
	/// once the serve is done.
	/// </summary>
	public override void ResetAnimation() {
		playerAnimator.StopAnimation();
		opponentAnimator.StopAnimation();
		playerAnimator.TurnOffMovement();
		opponentAnimator.TurnOffMovement();
		playerAnimator.StartAnimation();
		opponentAnimator.StartAnimation();
	}

	public override void ResetCenterPosition() {
		// The centers are 4 units from the net on each side: negative z for the player and
		// positive z for the opponent, matching their position signs.
		playerAI.SetAnimatorCenterPosition(new Vector3(0,0,-4));
		opponentAI.SetAnimatorCenterPosition(new Vector3(0,0,4));
	}

	public override void ResetBallPosition () {
		// The ball is placed at the starter's serve point and the starter's fake ball is shown.
		// The matching hit handler hides it again.
		switch(currentStarter) {
			case PlayerType.PLAYER : 
				ballScript.SetPosition(playerAI.GetServePosition());
				playerHolder.ActiveFakeBall(true);break;
			case PlayerType.AI :
				ballScript.SetPosition(opponentAI.GetServePosition());
				opponentHolder.ActiveFakeBall(true);break;
		}
		ballScript.transform.rotation = Quaternion.Euler(90,180,90);
	}

	#endregion

	#region EVENTS

	/// <summary>
	/// Calls the base subscriptions first. Both animators' hit, serve and charge events are routed
	/// here, but only the player's hit animation disables swiping, and any smash triggers the
	/// player's defend slow motion.
	/// </summary>
	public void AddEventListener() {
		base.AddEventListener();
		playerAnimator.OnBallHit += OnBallHit;
		opponentAnimator.OnBallHit += OnBallHit;

		playerAnimator.OnBallServe += OnServeShuttlecock;
		opponentAnimator.OnBallServe += OnServeShuttlecock;

		playerAnimator.OnSuperShotCharge += OnUpdateSuperhotValue;
		opponentAnimator.OnSuperShotCharge += OnUpdateSuperhotValue;

		playerAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;

		OnSmashing += playerAnimator.TriggerDefendSlowMo;

		OnBallHitNet += TouchGroundAnim;
	}

	/// <summary>
	/// Assigning null drops every handler on these delegates, including any that other code added.
	/// </summary>
	public void RemoveEventListerner() {
		RemoveEventListener();
		playerAnimator.OnBallHit = null;
		opponentAnimator.OnBallHit = null;
		
		playerAnimator.OnBallServe = null;
		opponentAnimator.OnBallServe = null;
		
		playerAnimator.OnSuperShotCharge = null;
		opponentAnimator.OnSuperShotCharge = null;

		playerAnimator.OnHitAnimationRunning = null;

		OnSmashing = null;

		OnBallHitNet = null;
	}

	/// <summary>
	/// Whoever serves is the first hitter. If the AI serves, its serve timer starts right away.
	/// </summary>
	public override void OnStartGame() {
		currentHitter = currentStarter;
		CheckPlayerTurn ();
		OnAIServeBall ();

		isTaptoStart = false;

		// If the player's meter is already full when play starts, the supershot guide is shown
		// again.
		if (playerHolder.SuperShot.IsFull) {
			supershotGuide.StartGuide(Vector3.forward*30, 0.3f, 0.2f);
		}

		// The name frames stay visible until OnServeComplete hides them.
		playerName.SetActive(true);
		opponentName.SetActive(true);
	}

	public override void OnAIServeBall() {
		if (currentStarter == PlayerType.AI) {
			opponentAI.StartServeTimer(0f);
		}
	}

	public override void TouchGroundAnim() {
		playerAnimator.StopAnimation();
		opponentAnimator.StopAnimation();
	}

	//Called when the round is over
	public override void RoundOverAnim(PlayerType _winner) {
		// The loser of the point gains AIData.lose on its supershot meter. The player gets it only
		// when it holds no stored supershot, since a stored one already fills the meter in
		// InitPlayer.
		comboAI.ResetCombo();

		if(_winner == PlayerType.PLAYER) {
			playerAnimator.PlayWinningPoint();
			opponentAnimator.PlayLosingPoint();
			opponentHolder.SuperShot.Increment(AIData.lose);
		} else if (_winner == PlayerType.AI) {
			playerAnimator.PlayLosingPoint();
			opponentAnimator.PlayWinningPoint();
			if (PlayerDataManager.Instance.Supershot <= 0) {
				playerHolder.SuperShot.Increment(AIData.lose);
			}
		}
	}

	//Called when the serve is complete
	public override void OnServeComplete() {
		// The same detach, rotate and reattach sequence as in ResetStarter, here around
		// ResetRotation.
		playerName.transform.parent = null;
		opponentName.transform.parent = null;

		playerAI.ResetRotation();
		opponentAI.ResetRotation();

		playerName.transform.parent = player.transform;
		playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
		opponentName.transform.parent = opponent.transform;
		opponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.1f);

		playerName.SetActive (false);
		opponentName.SetActive (false);

		serveIndicator.SetActive (false);

		playerAI.SetServe(isServing);
		opponentAI.SetServe(isServing);

		playerAnimator.ForceIdle();
		opponentAnimator.ForceIdle();

		// Movement is turned back on here, after ResetAnimation turned it off before the serve.
		playerAI.TurnOnAnimatorMovement();
		opponentAI.TurnOnAnimatorMovement();
	}

	//Called when the player hit the ball
	public override void OnPlayerHitBall() {
		// Marks the serve as done, so OnOpponentHitBall treats later opponent hits as returns.
		playerHolder.ActiveFakeBall(false);
		isAlreadyServe = true;

		// A supershot launches from its own start point with the ball speed reset. A normal shot
		// launches from the ballLaunchPosition stored by OnSwipeComplete and costs stamina based
		// on the ball type.
		if(isSuperShot) {
			ballScript.SetPosition(superShot.StartPosition);
			superShot.OnSuperShotHit();
			ballScript.ResetMoveSpeed();
		} else {
			ballScript.SetPosition(ballLaunchPosition);
			staminaDecrementValue = GetDecrementValue(playerAI.BallType);
			playerHolder.Stamina.Decrement(staminaDecrementValue, 100);
			playerAI.HitShuttlecock();
		}

		// The target is read back from the ball after launch, and a ground marker is placed just
		// above the court at that point.
		currentTargetPosition = ballScript.GetTargetPosition ();
		currentMovementType = ballScript.GetCurrentMovementType ();
		marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);

		// The hitter becomes the sender, which OnUpdateSuperhotValue uses to credit supershot
		// charge.
		currentSender = currentHitter;
		currentHitter = currentOpponent;

		playerAI.SetTurn(false);
		opponentAI.SetTurn(true);

		// The opponent only moves to return a shot outside serving.
		if(!isServing && currentHitter == PlayerType.AI) {
			opponentAI.SetBallData();
			OpponentMovetoHitBall();
		}

		inputHandler.Reset();
	}

	/// <summary>
	/// First, if its meter is full and the stat check passes, the opponent fires its own supershot
	/// at the player's side. Next, against an incoming attack supershot it counters only with a
	/// full meter. Against a defend supershot it clears the flag and returns normally. Against an
	/// attack with a partial meter it does nothing here.
	/// </summary>
	public void OpponentMovetoHitBall() {
		//Opponent SuperShot
		if (opponentHolder.SuperShot.IsFull && opponentAI.GetSuperShotByStat(opponentHolder.CharData)) {
			OnActiveSuperShot(opponentHolder, opponent.transform.position, playerPositionSign);
			return;
		}

		//Opponent Defend or reverse SuperShot
		if(isSuperShot) {
			if(superShot.IsAttack && opponentHolder.SuperShot.IsFull) {
				OnActiveSuperShot(opponentHolder, opponent.transform.position, playerPositionSign);
				return;
			} else if (superShot.IsDefend){
				isSuperShot = false;
				opponentAI.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, opponentHolder.CharData, playerHolder.CharData);
				// The opponent's launch point is stored in the shared ballLaunchPosition.
				ballLaunchPosition = opponentAnimator.GetBallLaunchPosition(false);
			}
			//Opponent Normal Move
		} else {
			opponentAI.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, opponentHolder.CharData, playerHolder.CharData);
			ballLaunchPosition = opponentAnimator.GetBallLaunchPosition(false);
		}
	}

	//Called when the opponent hit the ball
	public override void OnOpponentHitBall() {
		opponentHolder.ActiveFakeBall(false);
		inputHandler.DisableSwipe();

		if(isSuperShot) {
			ballScript.SetPosition(superShot.StartPosition);
			superShot.OnSuperShotHit();
			ballScript.ResetMoveSpeed();
		} else {
			// The opponent's first hit of a rally is its serve, aimed using the servingSide chosen
			// in ResetServicePosition.
			if(!isAlreadyServe) { //If first time, activate net trigger
				opponentAI.AIServeShuttlecock(servingSide, opponentHolder.CharData);
				isAlreadyServe = true;
			} else {
				opponentAI.HitShuttlecock ();
			}
			staminaDecrementValue = GetDecrementValue(opponentAI.GetOpponentAIBallType());
			opponentHolder.Stamina.Decrement(staminaDecrementValue, 100);
		}

		playerAI.SetBallData();

		currentTargetPosition = ballScript.GetTargetPosition ();
		currentMovementType = ballScript.GetCurrentMovementType ();
		marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);

		currentSender = currentHitter;
		currentHitter = PlayerType.PLAYER;

		playerAI.SetTurn(true);
		opponentAI.SetTurn(false);

		// Outside tap-to-move the player runs to the drop point automatically; otherwise OnTapMove
		// sets the destination.
		if(!isTaptoMove) playerAnimator.MoveCharacterToDropPoint();
	}

	//Called when the player hit the court (TapMove)
	public override void OnTapMove(Vector3 _pos) {
		// Tap movement works only in tap-to-move mode and only when currentStarter is not
		// thisPlayer.
		if(!isTaptoMove) return;

		if(currentStarter == thisPlayer) return;

		//Prevent clicking on Player's side
		if(_pos.z > playerPositionSign * movementOffset) return;
		
		GameObject tapeffect = Instantiate(Resources.Load("Prefabs/Effects/TapEffect")) as GameObject;
		tapeffect.transform.position = new Vector3(_pos.x, 0.1f, _pos.z);
		
		// The tap point keeps the player's current height, so only x and z change.
		playerAnimator.SetTapToMoveLocation(new Vector3(_pos.x, player.transform.position.y, _pos.z));
		
		inputHandler.Reset();
	}

	/// <summary>
	/// Swipes are ignored while an attack supershot is active. Otherwise any supershot state is
	/// cleared before the normal shot is built.
	/// </summary>
	public override void OnSwipeComplete() {
		if(superShot.IsAttack) return;

		if(currentHitter == thisPlayer) {
			playerAnimator.CheckHitAccuracyRank();
		}

		isSuperShot = false;
		superShot.Reset();

		currentSwipeType = inputHandler.MSwipeType;
		currentSwipeData = inputHandler.SwipeDataList;

		Vector3 targetPos = Vector3.zero;
		Vector3 ballLaunchPos = Vector3.zero;
		Ball.MovementType ballType = Ball.MovementType.None;

		// A serve launches from the server ball position. A rally shot first rechecks whether a
		// smash is possible.
		if(isServing) {
			ballLaunchPos = playerAnimator.GetServerBallPosition();
		} else {
			isCanSmash = playerAnimator.CheckIfCanSmash();
			ballLaunchPos = playerHolder.CharAnimator.GetBallLaunchPosition(false);
		}

		// Fills the launch point, target and movement type from the swipe, aiming at the
		// opponent's side; playerAI may then adjust the target.
		GetBallData(ref ballLaunchPos, ref targetPos, ref ballType, playerHolder, opponentPositionSign);

		targetPos = playerAI.OutOfBoundBallTargetPos(targetPos, ballType, playerHolder.CharData);

		// Only a BackSmash scales the ball with a multiplier derived from the player's Offense
		// stat.
		if(playerAI.BallType == Ball.MovementType.BackSmash) {
			ballScript.SmashMutiplier = GetSmashMultiplier(playerHolder.CharData.Offense);
		}

		playerAI.PlayerHitShuttlecock(playerAI.BallType == Ball.MovementType.BackSmash);

		playerAnimator.StopSlowMo();

		// Kept in shared fields for OnPlayerHitBall and for the opponent's reaction.
		currentTargetPosition = targetPos;
		ballLaunchPosition = ballLaunchPos;
		currentMovementType = ballType;
	}

	public override void OnDoubleSwipeComplete() {
		inputHandler.DisableSwipe();
		playerAnimator.InterruptPlayAnimation();

		// A supershot is tried only outside serving. If OnActiveSuperShot sets isSuperShot, slow
		// motion stops; otherwise the double swipe falls back to a normal shot.
		if(!isServing) OnActiveSuperShot(playerHolder, player.transform.position, opponentPositionSign);

		if (isSuperShot) {
			playerAnimator.StopSlowMo();
			inputHandler.DisableSwipe();
		} else {
			OnSwipeComplete();
		}
	}

	//Called when a player is serving
	public override void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score) {
		currentStarter = _type;
	}

	//Called when player has successfully load their character
	public override void OnPlayerLoadComplete() {

	}
	/// <summary>
	/// Charge levels 1, 2 and 3 add AIData.poor, good or excellent to the meter of the last sender;
	/// any other value adds nothing. For example, after the player hits, currentSender is PLAYER,
	/// so a level 3 charge adds AIData.excellent to the player's meter.
	/// </summary>
	public void OnUpdateSuperhotValue(int _type) {
		switch(currentSender) {
			case PlayerType.PLAYER : {
				if(_type == 1) {
					playerHolder.SuperShot.Increment(AIData.poor);
				} else if (_type == 2) {
					playerHolder.SuperShot.Increment(AIData.good);
				} else if (_type == 3) {
					playerHolder.SuperShot.Increment(AIData.excellent);
				}
				break;
			}
			case PlayerType.AI : {
				if(_type == 1) {
					opponentHolder.SuperShot.Increment(AIData.poor);
				} else if (_type == 2) {
					opponentHolder.SuperShot.Increment(AIData.good);
				} else if (_type == 3) {
					opponentHolder.SuperShot.Increment(AIData.excellent);
				}
				break;
			}
		}
	}

	/// <summary>
	/// In debug builds only, Q ends the round as a player win and W as an AI win, after both
	/// characters are forced idle and serving is cleared.
	/// </summary>
	public override void RunDebugMode() {
		if(Debug.isDebugBuild) {
			if(Input.GetKeyUp(KeyCode.Q)) {
				isTaptoStart = false;
				playerHolder.CharAnimator.ForceIdle();
				opponentHolder.CharAnimator.ForceIdle();
				playerAI.SetServe(false);
				opponentAI.SetServe(false);
				RoundOver(PlayerType.PLAYER);
			}
			
			if(Input.GetKeyUp(KeyCode.W)) {
				isTaptoStart = false;
				playerHolder.CharAnimator.ForceIdle();
				opponentHolder.CharAnimator.ForceIdle();
				playerAI.SetServe(false);
				opponentAI.SetServe(false);
				RoundOver(PlayerType.AI);
			}
		}
	}

	//Clear all the used player data
	public override void RemovePlayerData() {
		Destroy(player);
		Destroy(opponent);
	}
	
	//Reposition the used player data after the match
	public override void RepositionPlayerData () {
		// Both characters go back to the default position after the match, and the opponent's
		// stamina is refilled by 100.
		player.transform.position = AIData.objDefaultPosition;
		opponent.transform.position = AIData.objDefaultPosition;
		opponentHolder.Stamina.Increment(100);
	}
	#endregion

}
