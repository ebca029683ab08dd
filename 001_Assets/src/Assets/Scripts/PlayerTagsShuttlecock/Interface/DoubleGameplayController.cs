/*
 * Runs a doubles badminton rally on top of the shared GameplayController logic, with a human
 * player, a computer-driven co-player and two computer opponents. InitPlayer is called once per
 * PlayerType to spawn and park each character. OnPlayerLoadComplete then hands all four to a
 * DoubleFormationController, which places them, picks the server and decides who receives each
 * shot. During play, a swipe is turned into a target in OnSwipeComplete. The hit callbacks launch
 * the shuttle, flip turns between the two sides and send the next receiver to strike. They
 * coordinate through shared state: currentStarter, currentHitter, currentSender,
 * currentTargetPosition, currentMovementType, isSuperShot and the cached current-hitter fields.
 * InitPlayer must have run for all four types before any other method, since most of them
 * dereference all four characters.
 */
using UnityEngine;


using IFacebook;
using PlayerTags;
using NewLeaderboardManager;

using Ball = PlayerTagsShuttlecock.Ball;
using PlayerType = PlayerTagsShuttlecock.GameData.PlayerType;
using MovementType = PlayerTagsShuttlecock.Ball.MovementType;

	public class DoubleGameplayController : GameplayController
	{

        /// <summary>
        /// Root objects of the four characters. Player and coPlayer spawn at neSpawnPos with
        /// negativeSign; opponent and coOpponent spawn at poSpawnPos with positiveSign.
        /// </summary>
        private GameObject player,coPlayer, opponent,coOpponent;
        private PlayerAI playerAI;
        /// <summary>
        /// The co-player is driven by an OpponentAI like the two opponents, so only the human
        /// character uses PlayerAI.
        /// </summary>
        private OpponentAI coPlayerAI,opponentAI , coOpponentAI;
        private CharDataHolder playerHolder, coPlayerHolder, opponentHolder, coOpponentHolder;
        private CharAnimator playerAnimator, coPlayerAnimator, opponentAnimator,coOpponentAnimator ;

        private DoubleFormationController doubleFormationController;

        /// <summary>
        /// Sign of the side that receives the shot of the hitter about to strike. It is passed to
        /// OnActiveSuperShot: playerPositionSign when an opponent hits, opponentPositionSign when
        /// the co-player hits.
        /// </summary>
        int currPositionSign;
        /// <summary>
        /// Both side signs are reassigned at the end of every InitPlayer call, whatever type was
        /// initialised.
        /// </summary>
        int playerPositionSign;
        int opponentPositionSign;

        private PlayerAI currentHitterPlayer;
        /// <summary>
        /// Cached controller, animator and holder of the computer-driven character about to hit.
        /// OpponentMovetoHitBall and SetCurrentHitterAI fill them, and the opponent-hit path reads
        /// them.
        /// </summary>
        private OpponentAI currentHitterOpponent;
        private CharAnimator currentAnimator;
        private CharDataHolder currentHitterHolder;
        /// <summary>
        /// Holder of a character on the receiving side. Its CharData is passed as the second
        /// character to OpponentHitShuttlecock.
        /// </summary>
        private CharDataHolder currentOpponentHolder;

        /// <summary>
        /// Floating name frames parented under each character. They are shown from OnStartGame
        /// until OnServeComplete hides them.
        /// </summary>
        private GameObject playerName, coPlayerName, opponentName, coOpponentName;
        /// <summary>
        /// Ground ring under the human character only. Its local y of 0.1 keeps it just above the
        /// character's origin.
        /// </summary>
        private GameObject playerCircle;

		private void Update ()
		{
            base.Update();

            if (isBothReady)
            {
            }
		}

        private Vector2 size = new Vector2(200f, 15f);

        /// <summary>
        /// Spawns one character for the given type, binds its holder, animator and controller,
        /// attaches a localized short-name frame, and parks it far off court. PLAYER2 and AI both
        /// fill the opponent slot, so calling with both overwrites the first opponent. The key
        /// looked up in LanguageManager is FullName plus "_Short".
        /// </summary>
        public override void InitPlayer(GameObject _charModel, CharacterData _charData, PlayerType _playerType)
        {
            switch (_playerType)
            {
                case PlayerType.PLAYER:
                    player = Instantiate(_charModel, AIData.neSpawnPos, Quaternion.identity) as GameObject;
                    player.name = "Player";
                    playerHolder = player.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                    // Only the human is initialised as PLAYER; the other three are initialised as
                    // AI, each with the sign of its own side.
                    playerHolder.Init(PlayerType.PLAYER, _charData, areaCheckerHandler, negativeSign, true);
                    playerAnimator = playerHolder.CharAnimator;
                    playerAI = playerHolder.PlayerAIController;
                    playerAnimator.SetToPlayerType(false, false);
                    playerName = Instantiate(nameFrame) as GameObject;
                    playerName.transform.parent = player.transform;
                    // Near-side name frames share one local offset. The far-side frames use a
                    // different offset plus a 180-degree yaw, since those characters are rotated
                    // with the opposite sign.
                    playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
                    playerName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Short");

                    playerCircle = Instantiate(playerIndicator) as GameObject;
                    playerCircle.transform.parent = player.transform;
                    playerCircle.transform.localPosition = new Vector3(0, 0.1f, 0);

                    playerAI.SetRotation(negativeSign);
                    // Parked at a far-away point until a formation call or RepositionPlayerData
                    // moves it onto the court. The far side is parked at +999 z instead of -999.
                    player.transform.position = new Vector3(999f, 999f, -999f);

                    // Only the human's super-shot and stamina meters are bound to the HUD fills.
                    // The subscription comes before the zero-amount Decrement, so any change event
                    // that Decrement raises already reaches the HUD.
                    playerHolder.SuperShot.OnValueChanged += inGameView.UpdateSupershotFill;
                    playerHolder.Stamina.OnValueChanged += inGameView.UpdateStaminaFill;
                    playerHolder.SuperShot.Decrement(0f, 100f);
                    break;

                case PlayerType.COPLAYER:
                    coPlayer = Instantiate(_charModel, AIData.neSpawnPos, Quaternion.identity) as GameObject;
                    coPlayer.name = "CoPlayer";
                    coPlayerHolder = coPlayer.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                    // The co-player shares the human's negativeSign, which puts it on the near
                    // side of the net.
                    coPlayerHolder.Init(PlayerType.AI, _charData, areaCheckerHandler, negativeSign, true);
                    coPlayerAnimator = coPlayerHolder.CharAnimator;
                    coPlayerAI = coPlayerHolder.OpponentAIController;
                    coPlayerName = Instantiate(nameFrame) as GameObject;
                    coPlayerName.transform.parent = coPlayer.transform;
                    coPlayerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
                    coPlayerName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Short");
                    coPlayerAI.SetRotation(negativeSign);
                    coPlayer.transform.position = new Vector3(999f, 999f, -999f);
                    break;

                case PlayerType.PLAYER2:
                case PlayerType.AI:
                    opponent = Instantiate(_charModel, AIData.poSpawnPos, Quaternion.identity) as GameObject;
                    opponent.name = "Opponent";
                    opponentHolder = opponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                    opponentHolder.Init(PlayerType.AI, _charData, areaCheckerHandler, positiveSign, true);
                    opponentAnimator = opponentHolder.CharAnimator;
                    opponentAI = opponentHolder.OpponentAIController;
                    opponentName = Instantiate(nameFrame) as GameObject;
                    opponentName.transform.parent = opponent.transform;
                    opponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.1f);
                    opponentName.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    opponentName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Short");
                    opponentAI.SetRotation(positiveSign);
                    opponent.transform.position = new Vector3(999f, 999f, 999f);
                    break;
                case PlayerType.COAI:
                    coOpponent = Instantiate(_charModel, AIData.poSpawnPos, Quaternion.identity) as GameObject;
                    coOpponent.name = "CoOpponent";
                    coOpponentHolder = coOpponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                    coOpponentHolder.Init(PlayerType.AI, _charData, areaCheckerHandler, positiveSign, true);
                    coOpponentAnimator = coOpponentHolder.CharAnimator;
                    coOpponentAI = coOpponentHolder.OpponentAIController;
                    coOpponentName = Instantiate(nameFrame) as GameObject;
                    coOpponentName.transform.parent = coOpponent.transform;
                    coOpponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.1f);
                    coOpponentName.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    coOpponentName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = LanguageManager.Instance.GetText(_charData.FullName + "_Short");

                    coOpponentAI.SetRotation(positiveSign);
                    coOpponent.transform.position = new Vector3(999f, 999f, 999f);
                    break;
            }

            playerPositionSign =  negativeSign;
            opponentPositionSign = positiveSign;
        }

        /// <summary>
        /// Kept as a thin wrapper so the base setup sequence reaches the doubles-specific
        /// subscriptions below.
        /// </summary>
        public override void InitEventListener()
        {
            AddEventListener();
        }

        public override void InitCamera()
        {
            // The camera follows the human and the shuttle. The close-up setup receives only the
            // player and the main opponent, not the two partners.
            CameraManager.instance.SetTarget(player);
            CameraManager.instance.SetBallTarget(ball);
            CameraManager.instance.SetupCloseUpCamera(player, opponent);
        }

        /// <summary>
        /// Even scores use the right service box collider and bounds, and odd scores the left.
        /// servingSide is mirrored only when the co-player starts. Example: at score 4 a PLAYER
        /// starter gets LEFT and a COPLAYER starter gets RIGHT, while the bounds are ServiceRight
        /// for both. AI and COAI starters follow the PLAYER mapping.
        /// </summary>
        public override void ResetServicePosition(int _score)
        {
            if (_score % 2 == 0)
            {
                servingSide = (currentStarter == PlayerType.COPLAYER) ? ServeSide.RIGHT : ServeSide.LEFT;
                areaCheckerHandler.TriggerColliderOnOff(true, "ServiceRight");
                areaCheckerHandler.SetCurrentServiceBounds("ServiceRight");
            }
            else
            {
                servingSide = (currentStarter == PlayerType.COPLAYER) ? ServeSide.LEFT : ServeSide.RIGHT;
                areaCheckerHandler.TriggerColliderOnOff(true, "ServiceLeft");
                areaCheckerHandler.SetCurrentServiceBounds("ServiceLeft");
            }
        }

        /// <summary>
        /// Pushes the serving flag to all four controllers, gives the turn to the starter alone,
        /// and moves the serve indicator above the starter at height 2.2. For a starter outside the
        /// four listed types, no turn is granted, yet the indicator is still shown at its previous
        /// position.
        /// </summary>
        public override void ResetStarter()
        {
            playerAI.SetServe(isServing);
            coPlayerAI.SetServe(isServing);
            opponentAI.SetServe(isServing);
            coOpponentAI.SetServe(isServing);
            switch (currentStarter)
            {
                case PlayerType.PLAYER:
                    playerAI.SetTurn(true);
                    coPlayerAI.SetTurn(false);
                    opponentAI.SetTurn(false);
                    coOpponentAI.SetTurn(false);
                    serveIndicator.transform.position = new Vector3(player.transform.position.x, 2.2f, player.transform.position.z);

                    break;
                case PlayerType.COPLAYER:
                    playerAI.SetTurn(false);
                    coPlayerAI.SetTurn(true);
                    opponentAI.SetTurn(false);
                    coOpponentAI.SetTurn(false);
                    serveIndicator.transform.position = new Vector3(coPlayer.transform.position.x, 2.2f, coPlayer.transform.position.z);

                    break;
                case PlayerType.AI:
                    playerAI.SetTurn(false);
                    coPlayerAI.SetTurn(false);
                    opponentAI.SetTurn(true);
                    coOpponentAI.SetTurn(false);

                    serveIndicator.transform.position = new Vector3(opponent.transform.position.x, 2.2f, opponent.transform.position.z);

                    break;
                case PlayerType.COAI:
                    playerAI.SetTurn(false);
                    coPlayerAI.SetTurn(false);
                    opponentAI.SetTurn(false);
                    coOpponentAI.SetTurn(true);
                    serveIndicator.transform.position = new Vector3(coOpponent.transform.position.x, 2.2f, coOpponent.transform.position.z);

                    break;
            }

            serveIndicator.SetActive(true);
        }

        /// <summary>
        /// Each animator is stopped, has movement switched off and is restarted, so every rally
        /// begins from a fresh animation state for all four characters.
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

        /// <summary>
        /// Court placement in doubles is owned entirely by the formation controller.
        /// </summary>
        public override void ResetCenterPosition()
        {
            doubleFormationController.SetFormation();
        }

        /// <summary>
        /// Puts the shuttle at the serving character's serve-hold point. Any starter outside the
        /// four cases leaves the shuttle where it was.
        /// </summary>
        public override void ResetBallPosition()
        {
            switch (currentStarter)
            {
                case PlayerType.PLAYER:
                    ballScript.SetPosition(playerAnimator.GetServerBallPosition());
                    break;

                case PlayerType.AI:
                    ballScript.SetPosition(opponentAnimator.GetServerBallPosition());
                    break;

                case PlayerType.COPLAYER:
                    ballScript.SetPosition(coPlayerAnimator.GetServerBallPosition());
                    break;

                case PlayerType.COAI:
                    ballScript.SetPosition(coOpponentAnimator.GetServerBallPosition());
                    break;
            }

        }

        /// <summary>
        /// Routes every character's hit and serve animation events to the same two handlers, which
        /// then work out who hit from the shared state. Only the human's hit animation disables
        /// swipe input. A net hit stops all four animations through TouchGroundAnim. Calling this
        /// twice without RemoveEventListerner adds each handler twice, so the events would fire the
        /// handlers twice.
        /// </summary>
        public void AddEventListener()
        {
            base.AddEventListener();

            playerAnimator.OnBallHit += OnBallHit;
            coPlayerAnimator.OnBallHit += OnBallHit;
            opponentAnimator.OnBallHit += OnBallHit;
            coOpponentAnimator.OnBallHit += OnBallHit;

            playerAnimator.OnBallServe += OnServeShuttlecock;
            coPlayerAnimator.OnBallServe += OnServeShuttlecock;
            opponentAnimator.OnBallServe += OnServeShuttlecock;
            coOpponentAnimator.OnBallServe += OnServeShuttlecock;

            playerAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;

            OnBallHitNet += TouchGroundAnim;
        }

        /// <summary>
        /// Calls the base removal, then undoes each subscription made in AddEventListener, one for
        /// one.
        /// </summary>
        public void RemoveEventListerner()
        {
            RemoveEventListener();

            playerAnimator.OnBallHit -= OnBallHit;
            coPlayerAnimator.OnBallHit -= OnBallHit;
            opponentAnimator.OnBallHit -= OnBallHit;
            coOpponentAnimator.OnBallHit -= OnBallHit;

            playerAnimator.OnBallServe -= OnServeShuttlecock;
            coPlayerAnimator.OnBallServe -= OnServeShuttlecock;
            opponentAnimator.OnBallServe -= OnServeShuttlecock;
            coOpponentAnimator.OnBallServe -= OnServeShuttlecock;

            playerAnimator.OnHitAnimationRunning -= inputHandler.DisableSwipe;

            OnBallHitNet -= TouchGroundAnim;
        }

        /// <summary>
        /// The starter is also the first hitter. After the base turn check, a computer-driven
        /// starter is put on its serve timer, and all four name frames are shown for the serve.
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
        /// A timer starts only for computer-driven starters. A PLAYER starter gets none, because
        /// the human serves by swiping, which OnSwipeComplete handles in its isServing branch.
        /// </summary>
        public override void OnAIServeBall()
        {
            switch (currentStarter)
            {
                case PlayerType.COPLAYER:
                    coPlayerAI.StartServeTimer(0);
                    break;
                case PlayerType.AI:
                    opponentAI.StartServeTimer(0);
                    break;
                case PlayerType.COAI:
                    coOpponentAI.StartServeTimer(0);
                    break;
            }
        }

        /// <summary>
        /// Used when the shuttle hits the net: every character stops animating at once.
        /// </summary>
        public override void TouchGroundAnim()
        {
            playerAnimator.StopAnimation();
            coPlayerAnimator.StopAnimation();
            opponentAnimator.StopAnimation();
            coOpponentAnimator.StopAnimation();
        }

        /// <summary>
        /// The winning side plays the winning-point animation and the losing side the losing one.
        /// Super-shot charge changes only when the near side wins. Each opponent with a full meter
        /// is emptied by a Decrement of 100; any other opponent gains AIData.lose. A winner of any
        /// other type only stops the animations.
        /// </summary>
        public override void RoundOverAnim(PlayerType _winner)
        {
            playerAnimator.StopAnimation();
            coPlayerAnimator.StopAnimation();
            opponentAnimator.StopAnimation();
            coOpponentAnimator.StopAnimation();
            if ((_winner== PlayerType.PLAYER || _winner == PlayerType.COPLAYER))
            {
                playerAnimator.PlayWinningPoint();
                coPlayerAnimator.PlayWinningPoint();

                opponentAnimator.PlayLosingPoint();
                coOpponentAnimator.PlayLosingPoint();

                if (opponentHolder.SuperShot.IsFull)
                {
                    opponentHolder.SuperShot.Decrement(100, 100);
                }
                else
                {
                    opponentHolder.SuperShot.Increment(AIData.lose);
                }
                if (coOpponentHolder.SuperShot.IsFull)
                {
                    coOpponentHolder.SuperShot.Decrement(100, 100);
                }
                else
                {
                    coOpponentHolder.SuperShot.Increment(AIData.lose);
                }
            }
            else if ((_winner == PlayerType.AI || _winner == PlayerType.COAI))
            {
                
                playerAnimator.PlayLosingPoint();
                coPlayerAnimator.PlayLosingPoint();
                 opponentAnimator.PlayWinningPoint();
                coOpponentAnimator.PlayWinningPoint();

            }
        }

        /// <summary>
        /// Once the serve is in the air, the controllers get the new serving flag and their
        /// animator-driven movement back. The name frames and the serve indicator are hidden until
        /// the next serve.
        /// </summary>
        public override void OnServeComplete()
        {
            playerAI.SetServe(isServing);
            coPlayerAI.SetServe(isServing);
            opponentAI.SetServe(isServing);
            coOpponentAI.SetServe(isServing);

            playerAI.TurnOnAnimatorMovement();
            coPlayerAI.TurnOnAnimatorMovement();
            opponentAI.TurnOnAnimatorMovement();
            coOpponentAI.TurnOnAnimatorMovement();

            playerName.SetActive(false);
            coPlayerName.SetActive(false);
            opponentName.SetActive(false);
            coOpponentName.SetActive(false);

            serveIndicator.SetActive(false);
        }

        /// <summary>
        /// Launches the human's shot. On a super shot the shuttle starts from the super shot's
        /// start point and speed is reset. Otherwise it starts from ballLaunchPosition, set earlier
        /// by OnSwipeComplete. Stamina then drops by an amount that depends on the ball type, and
        /// super-shot charge rises by 50, against 10 for a computer-driven hit.
        /// </summary>
        public override void OnPlayerHitBall()
        {
            isAlreadyServe = true;

            if (isSuperShot)
            {
                ballScript.SetPosition(superShot.StartPosition);
                superShot.OnSuperShotHit();
                ballScript.ResetMoveSpeed();
            }
            else
            {
                
                ballScript.SetPosition(ballLaunchPosition);
                staminaDecrementValue = GetDecrementValue(playerAI.BallType);
                playerHolder.Stamina.Decrement(staminaDecrementValue, 100f);
                playerHolder.SuperShot.Increment(50f);
                playerAI.HitShuttlecock();
            }
            // currentHitter is still PLAYER here, set by OnSwipeComplete, so the formation reacts
            // to the human's shot type.
            doubleFormationController.ChangeFormationByBallType(ballScript.GetCurrentMovementType(),currentHitter); //dynamic player move on hit
            currentTargetPosition = ballScript.GetTargetPosition();
            currentMovementType = ballScript.GetCurrentMovementType();
            currentSender = PlayerType.PLAYER;
            // The landing marker is laid at y 0.01 so that it sits just on the court surface.
            marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);

            playerAI.SetTurn(false);
            coPlayerAI.SetTurn(false);
            // Both far-side characters get the turn; the formation lookup below decides which of
            // them actually moves.
            opponentAI.SetTurn(true);
            coOpponentAI.SetTurn(true);

            // Outside the serve, the receiver is chosen. When isServe is set and the human started
            // the rally, it is the formation's designated serve receiver; otherwise it is
            // whichever far-side character covers the landing point. That character is then sent
            // to hit.
            if (!isServing)
            {
                if (isServe && currentStarter == PlayerType.PLAYER)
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
        /// Prepares a computer-driven character to return the shuttle. The switch caches its
        /// controller, animator and holder, plus the receiving side's holder and sign. Any other
        /// type, PLAYER included, leaves the previous cache in place. The hitter answers with its
        /// own super shot when its meter is full and its stats allow one.
        /// </summary>
        public void OpponentMovetoHitBall(PlayerType _hitter)
        {
            switch (_hitter)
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
                case PlayerType.COPLAYER:
                    coPlayerAI.SetBallData();
                    currentHitterOpponent = coPlayerAI;
                    currentAnimator = coPlayerAnimator;
                    currentHitterHolder = coPlayerHolder;
                    currentOpponentHolder = opponentHolder;
                    currPositionSign = opponentPositionSign;
                    break;
            }
            // The && short-circuits, so the stat check runs only when the meter is already full.
            if (currentHitterHolder.SuperShot.IsFull && currentHitterOpponent.GetSuperShotByStat(currentHitterHolder.CharData))
            {
                OnActiveSuperShot(currentHitterHolder, currentHitterOpponent.transform.position, currPositionSign);
            }
            else
            {
                // With no super shot in flight, a normal return is planned toward the current
                // target, and its launch point is kept in the shared field.
                if (!isSuperShot)
                {
                    currentHitterOpponent.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, currentHitterHolder.CharData, currentOpponentHolder.CharData);
                    ballLaunchPosition = currentAnimator.GetBallLaunchPosition(false);
                }
                else
                {
                    // Against an incoming attack super shot, a counter super shot is fired only on
                    // a full meter. A defend super shot clears the flag and is answered by a
                    // normal return. An attack met without a full meter triggers no hit here.
                    if (superShot.IsAttack && currentHitterHolder.SuperShot.IsFull)
                    {
                        OnActiveSuperShot(currentHitterHolder, currentHitterOpponent.transform.position, currPositionSign);
                    }
                    else if (superShot.IsDefend)
                    {
                        isSuperShot = false;
                        currentHitterOpponent.OpponentHitShuttlecock(currentTargetPosition, currentMovementType, currentHitterHolder.CharData, currentOpponentHolder.CharData);
                        ballLaunchPosition = currentAnimator.GetBallLaunchPosition(false);
                    }
                }
            }
        }

        /// <summary>
        /// Launches the shot of a computer-driven character. Swipe input is disabled first so the
        /// human cannot swing in the same moment. On the first hit of a rally, isAlreadyServe is
        /// still false: the cache is resolved from currentHitter and the character serves to
        /// servingSide. Setting the flag keeps later hits from being treated as serves.
        /// </summary>
        public override void OnOpponentHitBall()
        {
            inputHandler.DisableSwipe();
            if (isSuperShot)
            {
                ballScript.SetPosition(superShot.StartPosition);
                superShot.OnSuperShotHit();
                ballScript.ResetMoveSpeed();
            }
            else
            {
                if (!isAlreadyServe)
                {
                    SetCurrentHitterAI();
                    currentHitterOpponent.AIServeShuttlecock(servingSide,currentHitterHolder.CharData);
                    isAlreadyServe = true;
                }
                else
                {
                    currentHitterOpponent.HitShuttlecock();
                    doubleFormationController.ChangeFormationByBallType(ballScript.GetCurrentMovementType(), currentHitter);
                }
                // Stamina cost depends on the AI's ball type. Super-shot charge rises by 10 per
                // normal hit.
                staminaDecrementValue = GetDecrementValue(currentHitterOpponent.GetOpponentAIBallType());
                currentHitterHolder.Stamina.Decrement(staminaDecrementValue, 100f);
                currentHitterHolder.SuperShot.Increment(10f);
            }
            currentTargetPosition = ballScript.GetTargetPosition();
            currentMovementType = ballScript.GetCurrentMovementType();
            marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);
            // currentSender ends up equal to currentHitter in every case. The next default hitter
            // is then currentOpponent if the co-player sent the shot, and PLAYER otherwise.
            currentSender = (currentHitter == PlayerType.COPLAYER) ? PlayerType.COPLAYER : currentHitter;
            currentHitter = (currentSender == PlayerType.COPLAYER) ? currentOpponent : PlayerType.PLAYER;
            playerAI.SetTurn(true);
            coPlayerAI.SetTurn(true);
            opponentAI.SetTurn(false);
            coOpponentAI.SetTurn(false);

            // Outside the serve, the real receiver is resolved just as in OnPlayerHitBall. A
            // co-player receiver is sent to hit and the cache is pointed back at the co-player.
            // After a co-player shot, the far-side receiver is sent. When the human receives an
            // opponent's shot, nothing is dispatched, because the human must swipe.
            if (!isServing)
            {
                if (isServe && currentSender == currentStarter)
                {
                    currentHitter = doubleFormationController.GetServePlayerByPlayerType(currentStarter);
                }
                else
                {
                    currentHitter = doubleFormationController.GetPlayerTypeByBallPosition(currentTargetPosition);
                }
                if (currentHitter == PlayerType.COPLAYER)
                {
                    OpponentMovetoHitBall(currentHitter);
                    currentHitterOpponent = coPlayerAI;
                    currentAnimator = coPlayerAnimator;
                }
                else if(currentSender == PlayerType.COPLAYER)
                {
                    OpponentMovetoHitBall(currentHitter);
                }
            }
        }

        /// <summary>
        /// Resolves the cache from currentHitter for the serve path only. Unlike
        /// OpponentMovetoHitBall, it does not touch currentOpponentHolder or currPositionSign, and
        /// it leaves the cache unchanged for PLAYER.
        /// </summary>
        public void SetCurrentHitterAI()
        {
            
            switch (currentHitter)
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
                case PlayerType.COPLAYER:
                    currentHitterOpponent = coPlayerAI;
                    currentAnimator = coPlayerAnimator;
                    currentHitterHolder = coPlayerHolder;
                    break;
            }
        }

        /// <summary>
        /// Returns the human's controller and animator through the ref parameters; the incoming
        /// values are ignored.
        /// </summary>
        public void SetCurrentHitterPlayer(ref PlayerAI _tempAI, ref CharAnimator _animator)
        {
            _tempAI = playerAI;
            _animator = playerAnimator;
        }

        /// <summary>
        /// Turns a completed swipe into the human's pending shot. It is ignored while an attack
        /// super shot is active. The launch point is the serve-hold point when serving; otherwise
        /// the ball data is refreshed, smash eligibility is checked and the animator's launch point
        /// is used. The co-player's animation is interrupted.
        /// </summary>
        public override void OnSwipeComplete()
        {
            if (superShot.IsAttack) return;
            isSuperShot = false;
            coPlayerAnimator.InterruptPlayAnimation();
            currentSwipeType = inputHandler.MSwipeType;
            currentSwipeData = inputHandler.SwipeDataList;
            Vector3 tempTargetPosition = Vector3.zero;
            Vector3 tempLaunchPosition = Vector3.zero;
            MovementType tempMovementType = MovementType.None;
            if (isServing)
            {
                tempLaunchPosition = playerAnimator.GetServerBallPosition();
            }
            else
            {
                playerAI.SetBallData();
                isCanSmash = playerAnimator.CheckIfCanSmash();
                tempLaunchPosition = playerHolder.CharAnimator.GetBallLaunchPosition(false);
            }

            // The base GetBallData fills the target and movement type from the swipe, aimed at the
            // opponents' side sign. The target is then adjusted for out-of-bounds handling before
            // the swing starts.
            GetBallData(ref tempLaunchPosition, ref tempTargetPosition, ref tempMovementType, playerHolder, opponentPositionSign);

            tempTargetPosition = playerAI.OutOfBoundBallTargetPos(tempTargetPosition, tempMovementType, playerHolder.CharData);
            playerAI.PlayerHitShuttlecock(playerAI.BallType == MovementType.BackSmash);
            playerAnimator.StopSlowMo();
            // The results are stored in the shared fields, which OnPlayerHitBall reads when the
            // hit animation fires.
            currentHitter = PlayerType.PLAYER;
            currentTargetPosition = tempTargetPosition;
            ballLaunchPosition = tempLaunchPosition;
            currentMovementType = tempMovementType;

        }

       /// <summary>
       /// A double swipe asks for a super shot, but it is only attempted outside the serve. If it
       /// becomes active, the co-player's animation is interrupted, slow motion ends and swiping is
       /// disabled. Otherwise the gesture falls back to a normal swipe.
       /// </summary>
       public override void OnDoubleSwipeComplete()
        {
            currentHitter = PlayerType.PLAYER;
            if (!isServing)
            {
                OnActiveSuperShot(playerHolder, player.transform.position, opponentPositionSign);
            }
            if (isSuperShot)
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
        /// The formation controller sets the serve formation from the serving type, score and
        /// first-round flag, then reports which character serves.
        /// </summary>
        public override void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score)
        {
            doubleFormationController.CheckAndSetServeFormation(_type, _score,_firstRound);
            currentStarter = doubleFormationController.GetServePlayer();
        }

        /// <summary>
        /// Needs a scene object named DoubleFormationController and all four characters already
        /// spawned. The HUD shows each team as "short name/short name".
        /// </summary>
        public override void OnPlayerLoadComplete()
        {
            doubleFormationController = GameObject.Find("DoubleFormationController").GetComponent<DoubleFormationController>();
            doubleFormationController.Init(player, coPlayer, opponent, coOpponent);
            inGameView.player1Name.text = LanguageManager.Instance.GetText(playerHolder.CharData.FullName + "_Short") +"/"+
                LanguageManager.Instance.GetText(coPlayerHolder.CharData.FullName + "_Short");
            inGameView.player2Name.text = LanguageManager.Instance.GetText(opponentHolder.CharData.FullName + "_Short")+"/" +
                LanguageManager.Instance.GetText(coOpponentHolder.CharData.FullName + "_Short");
        }

        /// <summary>
        /// Credits super-shot charge to the last sender according to shot quality: 1 for poor, 2
        /// for good and 3 for excellent. Any other value adds nothing.
        /// </summary>
        public void OnUpdateSuperhotValue(int _type)
        {
            switch (currentSender)
            {
                case PlayerType.PLAYER:
                    if (_type == 1) playerHolder.SuperShot.Increment(AIData.poor);
                    else if (_type == 2) playerHolder.SuperShot.Increment(AIData.good);
                    else if (_type == 3) playerHolder.SuperShot.Increment(AIData.excellent);
                    break;
                case PlayerType.COPLAYER:
                    if (_type == 1) coPlayerHolder.SuperShot.Increment(AIData.poor);
                    else if (_type == 2) coPlayerHolder.SuperShot.Increment(AIData.good);
                    else if (_type == 3) coPlayerHolder.SuperShot.Increment(AIData.excellent);
                    break;
                case PlayerType.AI:
                    if (_type == 1) opponentHolder.SuperShot.Increment(AIData.poor);
                    else if (_type == 2) opponentHolder.SuperShot.Increment(AIData.good);
                    else if (_type == 3) opponentHolder.SuperShot.Increment(AIData.excellent);
                    break;
                case PlayerType.COAI:
                    if (_type == 1) coOpponentHolder.SuperShot.Increment(AIData.poor);
                    else if (_type == 2) coOpponentHolder.SuperShot.Increment(AIData.good);
                    else if (_type == 3) coOpponentHolder.SuperShot.Increment(AIData.excellent);
                    break;
            }
        }

        /// <summary>
        /// Collapses sender and hitter to one per team before the base ground handling runs: PLAYER
        /// for the near side and currentOpponent for the far side. Example: a currentSender of
        /// COPLAYER becomes PLAYER.
        /// </summary>
        public override void OnPreTouchGround()
        {
            currentSender = (currentSender == PlayerType.COPLAYER || currentSender== PlayerType.PLAYER) ? PlayerType.PLAYER : currentOpponent;
            currentHitter = (currentHitter == PlayerType.COPLAYER || currentHitter == PlayerType.PLAYER) ? PlayerType.PLAYER : currentOpponent;
            OnTouchGround();
        }

        public override void RunDebugMode()
        {
            
        }

        /// <summary>
        /// Destroying the four roots also removes their parented name frames and the player circle.
        /// </summary>
        public override void RemovePlayerData()
        {
            GameObject.Destroy(player);
            GameObject.Destroy(coPlayer);
            GameObject.Destroy(opponent);
            GameObject.Destroy(coOpponent);
        }

        /// <summary>
        /// Moves all four characters to the shared default position without destroying them.
        /// </summary>
        public override void RepositionPlayerData()
        {
            player.transform.position = AIData.objDefaultPosition;
            opponent.transform.position = AIData.objDefaultPosition;
            coPlayer.transform.position = AIData.objDefaultPosition;
            coOpponent.transform.position = AIData.objDefaultPosition;
        }

        void OnGUI()
        {
        }
	}
