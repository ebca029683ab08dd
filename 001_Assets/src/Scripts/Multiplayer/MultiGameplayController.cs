/*
 * Runs a two-character networked match on top of GameplayController, with one character for the
 * PLAYER side and one for the opponent. Local swipes and supershots are not applied here directly:
 * the resolved target, launch point and movement type are raised through the public OnNetwork*
 * callbacks, and the actual hit is played when OnReceiveData or OnReceiveSupershotData is called
 * with that data. Turn, serve and hit state (currentHitter, currentStarter, isServing,
 * isSuperShot, currentTargetPosition, ballLaunchPosition) comes from the base class and is read by
 * nearly every method. InitPlayer must run for both sides before any other method, because almost
 * every other method dereferences both characters' cached components.
 */
using UnityEngine;
using System;

public class MultiGameplayController : GameplayController
{
    /// <summary>
    /// Slot 1 is the PLAYER side, spawned at neSpawnPos and rotated with negativeSign. Slot 2 takes
    /// both PLAYER2 and AI, spawned at poSpawnPos and rotated with positiveSign.
    /// </summary>
    private GameObject player_1;
    private GameObject player_2;

    /// <summary>
    /// The AI controller and animator fields are copied from each character's CharDataHolder in
    /// InitPlayer and stay null until then.
    /// </summary>
    private PlayerAI player_1AI;
    private PlayerAI player_2AI;

    private CharDataHolder player_1Holder;
    private CharDataHolder player_2Holder;

    private CharAnimator player_1Animator;
    private CharAnimator player_2Animator;

    /// <summary>
    /// These are outgoing hooks that this class only raises, each behind a null check. Nothing in
    /// this class subscribes to them, so with no subscriber the matching event does nothing beyond
    /// its local steps.
    /// </summary>
    public Action<PlayerType, PlayerType> OnNetworkChangeState;
    public Action<Vector3, Vector3, Ball.MovementType> OnNetworkSwipeComplete;
    public Action<NetworkData> OnNetworkSupershot;
    public Action OnNetworkCrossUnderNet;
    public Action OnNetworkHitNet;
    public Action OnNetworkTouchGround;
    public Action OnNetworkAreaChecker;
    public Action<PlayerType> OnNetworkRoundOver;
    /// <summary>
    /// Raised once from InitEventListener with player_1, player_2 and the ball, after the animator
    /// events are wired.
    /// </summary>
    public Action<GameObject, GameObject, GameObject> OnAllObjLoadComplete;

    /// <summary>
    /// Floating name tags instantiated from nameFrame. They are reparented in ResetStarter and
    /// OnServeComplete, and shown or hidden in OnStartGame and OnServeComplete.
    /// </summary>
    private GameObject playerName;
    private GameObject opponentName;

    /// <summary>
    /// lastTimeScale holds the time scale in force before OnSyncPause so OnSyncResume can restore
    /// it. isGamePause makes both calls idempotent.
    /// </summary>
    private float lastTimeScale;
    private bool isGamePause;

    /// <summary>
    /// Forwards to the base per-frame logic, so anything the base Update does still runs for this
    /// controller.
    /// </summary>
    void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Builds one side per call. A PLAYER2 or AI type both fill slot 2 and are initialised as
    /// PLAYER2, so an AI opponent is driven here like a second networked player.
    /// </summary>
    public override void InitPlayer(GameObject _charModel, CharacterData _charData, PlayerType _playerType)
    {
        switch (_playerType)
        {
            case PlayerType.PLAYER:
                player_1 = Instantiate(_charModel, AIData.neSpawnPos, Quaternion.identity);
                player_1.name = "Player";
                player_1Holder = player_1.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                player_1Holder.Init(PlayerType.PLAYER, _charData, areaCheckerHandler, 1, true);

                CustomizationLoad c_1 = player_1.GetComponent(typeof(CustomizationLoad)) as CustomizationLoad;
                c_1.LoadCharacter(player_1Holder.CharData);

                inGameView.player1Name.text = _charData.FullName;
                playerName = Instantiate(nameFrame);
                playerName.transform.parent = player_1.transform;
                // The name tag sits at a fixed offset in the character's local space. ResetStarter
                // and OnServeComplete reuse this offset for the player tag but use a different x
                // for the opponent tag.
                playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
                playerName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = _charData.FullName;

                player_1Animator = player_1Holder.CharAnimator;
                player_1AI = player_1Holder.PlayerAIController;

                player_1Animator.SetToPlayerType(false, true);
                player_1Animator.SetAsMultiplayerMode();

                player_1Holder.SuperShot.Decrement(0.0f, 100.0f);

                player_1AI.SetRotation(negativeSign);
                // Right after setup the character is parked at a far-off point. It stays there
                // until ResetServicePosition moves it onto its service spot through
                // SetCharacterPosition.
                player_1.transform.position = new Vector3(999.0f, 999.0f, -999.0f);
                playerName.transform.parent = player_1.transform;
                break;

            case PlayerType.PLAYER2:
            case PlayerType.AI:
                player_2 = Instantiate(_charModel, AIData.poSpawnPos, Quaternion.identity);
                player_2.name = "Opponent";
                player_2Holder = player_2.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                player_2Holder.Init(PlayerType.PLAYER2, _charData, areaCheckerHandler, 1, true);

                CustomizationLoad c_2 = player_2.GetComponent(typeof(CustomizationLoad)) as CustomizationLoad;
                c_2.LoadCharacter(player_2Holder.CharData);

                inGameView.player2Name.text = _charData.FullName;
                opponentName = Instantiate(nameFrame);
                opponentName.transform.parent = player_2.transform;
                opponentName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);
                opponentName.transform.Find("Name").GetComponent<UnityEngine.UI.Text>().text = _charData.FullName;

                player_2Animator = player_2Holder.CharAnimator;
                player_2AI = player_2Holder.PlayerAIController;

                player_2Animator.SetToPlayerType(false, true);
                player_2Animator.SetAsMultiplayerMode();

                player_2Holder.SuperShot.Decrement(0.0f, 100.0f);

                player_2AI.SetRotation(positiveSign);
                // This mirrors player_1's parking spot with the opposite z sign, so the two
                // characters stay apart.
                player_2.transform.position = new Vector3(999.0f, 999.0f, 999.0f);
                opponentName.transform.parent = player_2.transform;
                break;
        }
    }

    /// <summary>
    /// Listeners must be attached before OnAllObjLoadComplete fires, so subscribers receive
    /// characters whose animator events are already live.
    /// </summary>
    public override void InitEventListener()
    {
        AddEventListener();

        if (OnAllObjLoadComplete != null)
        {
            OnAllObjLoadComplete(player_1, player_2, ball);
        }
    }

    /// <summary>
    /// Only the local side's character gets the follow camera and the HUD bindings. With thisPlayer
    /// NONE nothing is bound, not even the ball target.
    /// </summary>
    public override void InitCamera()
    {
        if (thisPlayer == PlayerType.NONE)
        {
            return;
        }

        if (thisPlayer == PlayerType.PLAYER)
        {
            CameraManager.instance.SetTarget(player_1);
            CameraManager.instance.SetupCloseUpCamera(player_1, player_2);

            // These subscriptions are added with += and never removed in this class, so calling
            // InitCamera twice would make the HUD update twice per change.
            player_1Holder.SuperShot.OnValueChanged += inGameView.UpdateSupershotFill;
            player_1Holder.Stamina.OnValueChanged += inGameView.UpdateStaminaFill;
            player_1Holder.AddSupershotFullEvent(() => { inGameView.ActiveSupershotGlowing(true); });
            player_1Holder.SuperShot.Decrement(0.0f, 100.0f);
        }

        else
        {
            CameraManager.instance.SetTarget(player_2);
            CameraManager.instance.SetupCloseUpCamera(player_2, player_1);

            player_2Holder.SuperShot.OnValueChanged += inGameView.UpdateSupershotFill;
            player_2Holder.Stamina.OnValueChanged += inGameView.UpdateStaminaFill;
            player_2Holder.AddSupershotFullEvent(() => { inGameView.ActiveSupershotGlowing(true); });
            player_2Holder.SuperShot.Decrement(0.0f, 100.0f);
        }

        CameraManager.instance.SetBallTarget(ball);
    }

    /// <summary>
    /// No local state changes here. The current starter is only reported outward, with NONE as the
    /// first argument.
    /// </summary>
    public override void ResetCurrentStarter()
    {
        if (OnNetworkChangeState != null)
        {
            OnNetworkChangeState(PlayerType.NONE, currentStarter);
        }
    }

    /// <summary>
    /// The score's parity chooses the service half. For example, a score of 4 gives 4 % 2 == 0, so
    /// both characters go to their right service positions. A score of 3 uses the left positions.
    /// </summary>
    public override void ResetServicePosition(int _score)
    {
        if ((_score % 2) == 0)
        {
            // Only the receiver gets a serve rotation: player_1 when PLAYER2 serves, otherwise
            // player_2. The two angles in each branch differ by 180 degrees because the characters
            // face each other.
            if (currentStarter == PlayerType.PLAYER2)
            {
                player_1AI.SetServeRotation(new Vector3(0, -20, 0));
            }
            else
            {
                player_2AI.SetServeRotation(new Vector3(0, 160, 0));
            }

            player_1AI.SetCharacterPosition(AIData.southRightServeicePosition);
            player_2AI.SetCharacterPosition(AIData.northRightServeicePosition);

            // The string must match a collider name known to areaCheckerHandler. The same name
            // both enables the collider and selects the service bounds.
            areaCheckerHandler.TriggerColliderOnOff(true, "ServiceRight");
            areaCheckerHandler.SetCurrentServiceBounds("ServiceRight");
        }
        else
        {
            if (currentStarter == PlayerType.PLAYER2)
            {
                player_1AI.SetServeRotation(new Vector3(0, 15, 0));
            }
            else
            {
                player_2AI.SetServeRotation(new Vector3(0, 195, 0));
            }

            player_1AI.SetCharacterPosition(AIData.southLeftServicePosition);
            player_2AI.SetCharacterPosition(AIData.northLeftServicePosition);

            areaCheckerHandler.TriggerColliderOnOff(true, "ServiceLeft");
            areaCheckerHandler.SetCurrentServiceBounds("ServiceLeft");
        }
    }

    public override void ResetStarter()
    {
        // Both sides receive the same isServing flag. Which side actually serves is decided by the
        // turn flags set next.
        player_1AI.SetServe(isServing);
        player_2AI.SetServe(isServing);

        // Only PLAYER and PLAYER2 set turns. A starter of AI or NONE leaves both turn flags
        // unchanged.
        switch (currentStarter)
        {
            case PlayerType.PLAYER:
                player_1AI.SetTurn(true);
                player_2AI.SetTurn(false);
                break;
            case PlayerType.PLAYER2:
                player_1AI.SetTurn(false);
                player_2AI.SetTurn(true);
                break;
        }

        // The tags are detached while the characters turn so the rotation does not carry them
        // along. They are then reattached with worldPositionStays true, and their rotation and
        // offset are reset explicitly.
        playerName.transform.parent = null;
        opponentName.transform.parent = null;

        if (currentStarter == PlayerType.PLAYER)
        {
            // The starter faces the opponent and the receiver faces the ball, which
            // ResetBallPosition places at the starter's serve point.
            player_2AI.SetRotationtoGO(ball);
            player_1AI.SetRotationtoGO(player_2);
        }
        else
        {
            player_1AI.SetRotationtoGO(ball);
            player_2AI.SetRotationtoGO(player_1);
        }
        playerName.transform.SetParent(player_1.transform, true);
        playerName.transform.rotation = Quaternion.Euler(0, 0, 0);
        playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);

        opponentName.transform.SetParent(player_2.transform, true);
        opponentName.transform.rotation = Quaternion.Euler(0, 0, 0);
        opponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.16f);

        // For any local side other than PLAYER, both tags are turned 180 degrees about Y, matching
        // the camera that InitCamera attaches to player_2.
        if (thisPlayer != PlayerType.PLAYER)
        {
            playerName.transform.rotation = Quaternion.Euler(0, 180, 0);
            opponentName.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
    }

    public override void ResetAnimation()
    {
        // Stopping comes before TurnOffMovement, and both come before restarting, so both
        // characters start the next point from a stopped animation with movement off.
        player_1Animator.StopAnimation();
        player_2Animator.StopAnimation();

        player_1Animator.TurnOffMovement();
        player_2Animator.TurnOffMovement();

        player_1Animator.StartAnimation();
        player_2Animator.StartAnimation();
    }

    public override void ResetCenterPosition()
    {
        // The centre points mirror each other on z, one for each half of the court.
        player_1AI.SetAnimatorCenterPosition(new Vector3(0, 0, -4));
        player_2AI.SetAnimatorCenterPosition(new Vector3(0, 0, 4));
    }

    /// <summary>
    /// The ball is moved only for a PLAYER or PLAYER2 starter, and that starter's fake ball is
    /// shown. The hit handlers hide it again. The rotation below is applied in every case.
    /// </summary>
    public override void ResetBallPosition()
    {
        switch (currentStarter)
        {
            case PlayerType.PLAYER:
                ballScript.SetPosition(player_1AI.GetServePosition());
                player_1Holder.ActiveFakeBall(true);
                break;
            case PlayerType.PLAYER2:
                ballScript.SetPosition(player_2AI.GetServePosition());
                player_2Holder.ActiveFakeBall(true);
                break;
        }

        ballScript.transform.rotation = Quaternion.Euler(90.0f, 180.0f, 90.0f);
    }

    #region EventListener

    /// <summary>
    /// Both animators feed the same handlers, so the handlers use currentHitter rather than the
    /// sender to decide which side acted. A smash triggers defend slow motion on both characters.
    /// </summary>
    public void AddEventListener()
    {
        base.AddEventListener();

        player_1Animator.OnBallHit += OnBallHit;
        player_2Animator.OnBallHit += OnBallHit;

        player_1Animator.OnBallServe += OnServeShuttlecock;
        player_2Animator.OnBallServe += OnServeShuttlecock;

        player_1Animator.OnHitAnimationRunning += inputHandler.DisableSwipe;
        player_2Animator.OnHitAnimationRunning += inputHandler.DisableSwipe;

        player_1Animator.OnSuperShotCharge += OnUpdateSuperhotValue;
        player_2Animator.OnSuperShotCharge += OnUpdateSuperhotValue;

        OnSmashing += player_1Animator.TriggerDefendSlowMo;
        OnSmashing += player_2Animator.TriggerDefendSlowMo;
    }

    /// <summary>
    /// Most handlers are removed one by one, but OnSuperShotCharge is set to null. That clears
    /// every subscriber on both animators, not just this controller's.
    /// </summary>
    public void RemoveEventListerner()
    {
        RemoveEventListener();

        player_1Animator.OnBallHit -= OnBallHit;
        player_2Animator.OnBallHit -= OnBallHit;

        player_1Animator.OnBallServe -= OnServeShuttlecock;
        player_2Animator.OnBallServe -= OnServeShuttlecock;

        player_1Animator.OnHitAnimationRunning -= inputHandler.DisableSwipe;
        player_2Animator.OnHitAnimationRunning -= inputHandler.DisableSwipe;

        player_1Animator.OnSuperShotCharge = null;
        player_2Animator.OnSuperShotCharge = null;

        OnSmashing -= player_1Animator.TriggerDefendSlowMo;
        OnSmashing -= player_2Animator.TriggerDefendSlowMo;
    }


    #endregion

    /// <summary>
    /// The tags are shown at game start and hidden again once a serve completes.
    /// </summary>
    public override void OnStartGame()
    {
        playerName.SetActive(true);
        opponentName.SetActive(true);
    }

    public override void OnAIServeBall()
    {
    }

    /// <summary>
    /// On ground contact both characters simply stop animating. RoundOverAnim then plays the result
    /// poses.
    /// </summary>
    public override void TouchGroundAnim()
    {
        player_1Animator.StopAnimation();
        player_2Animator.StopAnimation();
    }

    /// <summary>
    /// Both animations stop first so the winning and losing clips start cleanly. The loser's
    /// supershot meter gains AIData.lose, and any other winner value only stops the animations.
    /// </summary>
    public override void RoundOverAnim(PlayerType _winner)
    {
        player_1Animator.StopAnimation();
        player_2Animator.StopAnimation();

        // PLAYER ANIMATION
        if (_winner == PlayerType.PLAYER)
        {
            player_1Animator.PlayWinningPoint();
            player_2Animator.PlayLosingPoint();

            player_2Holder.SuperShot.Increment(AIData.lose);
        }

        // OPPONENT ANIMATION
        else if (_winner == PlayerType.PLAYER2)
        {
            player_1Animator.PlayLosingPoint();
            player_2Animator.PlayWinningPoint();

            player_1Holder.SuperShot.Increment(AIData.lose);
        }
    }

    /// <summary>
    /// This undoes the serve setup: rotations are restored, the tags are reattached and hidden,
    /// serve flags are refreshed, and both characters are forced idle with animator movement turned
    /// back on.
    /// </summary>
    public override void OnServeComplete()
    {
        playerName.transform.parent = null;
        opponentName.transform.parent = null;

        player_1AI.ResetRotation();
        player_2AI.ResetRotation();

        playerName.transform.SetParent(player_1.transform, true);
        playerName.transform.rotation = Quaternion.Euler(0, 0, 0);
        playerName.transform.localPosition = new Vector3(0.65f, 1.73f, 0.16f);

        opponentName.transform.SetParent(player_2.transform, true);
        opponentName.transform.rotation = Quaternion.Euler(0, 0, 0);
        opponentName.transform.localPosition = new Vector3(-0.73f, 1.74f, 0.16f);

        playerName.SetActive(false);
        opponentName.SetActive(false);

        player_1AI.SetServe(isServing);
        player_2AI.SetServe(isServing);

        player_1Animator.ForceIdle();
        player_2Animator.ForceIdle();

        player_1AI.TurnOnAnimatorMovement();
        player_2AI.TurnOnAnimatorMovement();
    }

    /// <summary>
    /// The bool from the animator is stored on the ball as AlreadyHitBall before the base
    /// parameterless OnBallHit runs.
    /// </summary>
    public void OnBallHit(bool _control)
    {
        ballScript.AlreadyHitBall = _control;
        OnBallHit();
    }

    /// <summary>
    /// Runs the hit for player_1. A supershot overrides the launch point with the supershot start
    /// position and resets ball speed. A normal hit costs stamina and passes the current target and
    /// type to the AI.
    /// </summary>
    public override void OnPlayerHitBall()
    {
        isAlreadyServe = true;

        ballScript.SetPosition(ballLaunchPosition);
        player_1Holder.ActiveFakeBall(false);

        if (isSuperShot)
        {
            ballScript.SetPosition(superShot.StartPosition);
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else
        {
            ballScript.SetPosition(ballLaunchPosition);
            staminaDecrementValue = GetDecrementValue(player_1AI.BallType);
            player_1Holder.Stamina.Decrement(staminaDecrementValue, 100.0f);

            player_1AI.TargetPosition = currentTargetPosition;
            player_1AI.BallType = currentMovementType;
            player_1AI.HitShuttlecock(currentMovementType, currentTargetPosition);
        }

        // After the hit, the receiving side reads the new ball data. The ground marker is placed
        // just above y 0 at the ball's target x and z.
        player_2AI.SetBallData();

        marker.transform.position = new Vector3(ballScript.GetTargetPosition().x, 0.01f, ballScript.GetTargetPosition().z);

        inputHandler.DisableSwipe();
        // Turn passes to the receiver and swipe input is disabled and reset. The receiver then
        // starts moving toward the drop point.
        if (OnNetworkChangeState != null)
        {
            OnNetworkChangeState(currentHitter, currentOpponent);
        }

        player_1AI.SetTurn(false);
        player_2AI.SetTurn(true);
        inputHandler.Reset();

        player_2Animator.MoveCharacterToDropPoint();
    }

    /// <summary>
    /// Mirror of OnPlayerHitBall for player_2. The state report passes PLAYER as the new opponent
    /// instead of currentOpponent.
    /// </summary>
    public override void OnOpponentHitBall()
    {
        isAlreadyServe = true;

        ballScript.SetPosition(ballLaunchPosition);
        player_2Holder.ActiveFakeBall(false);

        if (isSuperShot)
        {
            ballScript.SetPosition(superShot.StartPosition);
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else
        {
            ballScript.SetPosition(ballLaunchPosition);
            staminaDecrementValue = GetDecrementValue(player_2AI.BallType);
            player_2Holder.Stamina.Decrement(staminaDecrementValue, 100.0f);

            player_2AI.TargetPosition = currentTargetPosition;
            player_2AI.BallType = currentMovementType;
            player_2AI.HitShuttlecock(currentMovementType, currentTargetPosition);
        }

        player_1AI.SetBallData();

        marker.transform.position = new Vector3(ballScript.GetTargetPosition().x, 0.01f, ballScript.GetTargetPosition().z);

        inputHandler.DisableSwipe();
        if (OnNetworkChangeState != null)
        {
            OnNetworkChangeState(currentHitter, PlayerType.PLAYER);
        }

        player_1AI.SetTurn(true);
        player_2AI.SetTurn(false);
        inputHandler.Reset();

        player_1Animator.MoveCharacterToDropPoint();
    }

    /// <summary>
    /// Only forwards to the network hook, with no local work.
    /// </summary>
    public override void OnSyncAreaChecker()
    {
        if (OnNetworkAreaChecker != null)
        {
            OnNetworkAreaChecker();
        }
    }

    public override void OnSyncRoundOver(PlayerType _winner)
    {
        if (OnNetworkRoundOver != null)
        {
            OnNetworkRoundOver(_winner);
        }
    }

    /// <summary>
    /// All three pre-fault handlers halt input and both animations before notifying, so no further
    /// swipe or hit can start while the fault is sent.
    /// </summary>
    public override void OnPreBallCrossUnderNet()
    {
        ResetAllProcess();

        if (OnNetworkCrossUnderNet != null)
        {
            OnNetworkCrossUnderNet();
        }
    }

    public override void OnPreHitNet()
    {
        ResetAllProcess();

        if (OnNetworkHitNet != null)
        {
            OnNetworkHitNet();
        }
    }

    public override void OnPreTouchGround()
    {
        ResetAllProcess();
        if (OnNetworkTouchGround != null)
        {
            OnNetworkTouchGround();
        }
    }



    /// <summary>
    /// Resolves a local swipe into launch point, target and movement type, then sends them out
    /// instead of hitting. The ball moves only once OnReceiveData is called with the same values.
    /// During an attacking supershot the swipe is ignored.
    /// </summary>
    public override void OnSwipeComplete()
    {
        if (superShot.IsAttack)
        {
            return;
        }

        inputHandler.DisableSwipe();

        currentSwipeType = inputHandler.MSwipeType;
        currentSwipeData = inputHandler.SwipeDataList;

        Vector3 target = Vector3.zero;
        Vector3 launch = Vector3.zero;
        Ball.MovementType movementType = Ball.MovementType.None;

        isSuperShot = false;

        // When serving, the launch point is the serve ball position, otherwise the normal launch
        // position. player_1 uses positiveSign and player_2 uses negativeSign. If currentHitter is
        // neither, zero vectors and MovementType.None are sent.
        if (currentHitter == PlayerType.PLAYER)
        {
            if (isServing)
            {
                launch = player_1Animator.GetServerBallPosition();
            }
            else
            {
                launch = player_1Animator.GetBallLaunchPosition(false);
            }

            isCanSmash = player_1Animator.CheckIfCanSmash();
            GetBallData(ref launch, ref target, ref movementType, player_1Holder, positiveSign);
            // The computed target is passed through the AI's out-of-bounds adjustment, using this
            // character's data, before it is sent.
            target = player_1AI.OutOfBoundBallTargetPos(target, movementType, player_1Holder.CharData);
        }

        else if (currentHitter == PlayerType.PLAYER2)
        {
            if (isServing)
            {
                launch = player_2Animator.GetServerBallPosition();
            }
            else
            {
                launch = player_2Animator.GetBallLaunchPosition(false);
            }

            isCanSmash = player_2Animator.CheckIfCanSmash();
            GetBallData(ref launch, ref target, ref movementType, player_2Holder, negativeSign);
            target = player_2AI.OutOfBoundBallTargetPos(target, movementType, player_2Holder.CharData);
        }

        player_1Animator.StopSlowMo();
        player_2Animator.StopSlowMo();

        if (OnNetworkSwipeComplete != null)
        {
            OnNetworkSwipeComplete(target, launch, movementType);
        }
    }

    /// <summary>
    /// A supershot is attempted when IsAttack is set or when neither flag is set. A defend-only
    /// state falls through to a normal swipe.
    /// </summary>
    public override void OnDoubleSwipeComplete()
    {
        inputHandler.DisableSwipe();
        if (superShot.IsAttack || (!superShot.IsAttack && !superShot.IsDefend))
        {
            isSuperShot = false;

            if (currentHitter == PlayerType.PLAYER)
            {
                player_1Animator.InterruptPlayAnimation();

                // Supershots are never activated while serving, so isSuperShot stays false and the
                // swipe is handled as a normal one.
                if (!isServing)
                {
                    OnActiveSuperShot(player_1Holder, player_1.transform.position, positiveSign);
                }

                if (isSuperShot)
                {
                    player_1Animator.StopSlowMo();
                    // The NetworkData fields line up one-to-one with OnReceiveSupershotData's
                    // parameters: target, start position, type, attack flag and hit height.
                    NetworkData data = new NetworkData(currentTargetPosition, superShot.StartPosition, currentMovementType, superShot.IsAttack, superShot.HitHeight);
                    if (OnNetworkSupershot != null)
                    {
                        OnNetworkSupershot(data);
                    }
                }
                else
                {
                    OnSwipeComplete();
                }
            }

            if (currentHitter == PlayerType.PLAYER2)
            {
                player_2Animator.InterruptPlayAnimation();

                if (!isServing)
                {
                    OnActiveSuperShot(player_2Holder, player_2.transform.position, negativeSign);
                }

                if (isSuperShot)
                {
                    player_2Animator.StopSlowMo();
                    NetworkData data = new NetworkData(currentTargetPosition, superShot.StartPosition, currentMovementType, superShot.IsAttack, superShot.HitHeight);
                    if (OnNetworkSupershot != null)
                    {
                        OnNetworkSupershot(data);
                    }
                }
                else
                {
                    OnSwipeComplete();
                }
            }
        }
        else if (superShot.IsDefend)
        {
            OnSwipeComplete();
        }
    }

    /// <summary>
    /// Only the starter is stored. The round flag and score are not used by this override.
    /// </summary>
    public override void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score)
    {
        currentStarter = _type;
    }

    public override void OnPlayerLoadComplete()
    {
    }

    public override void RunDebugMode()
    {
    }

    public override void RemovePlayerData()
    {
    }

    /// <summary>
    /// Both characters are moved to the same default position.
    /// </summary>
    public override void RepositionPlayerData()
    {
        player_1.transform.position = AIData.objDefaultPosition;
        player_2.transform.position = AIData.objDefaultPosition;
    }

    #region Custom Methods
    /// <summary>
    /// Applies a hit received from the network to the current hitter. A serve calls
    /// ServeShuttlecock with a zero vector. Otherwise the hit animation plays with a back-smash
    /// flag, and the accuracy rank is checked only on the hitter's own client.
    /// </summary>
    public void OnReceiveData(Vector3 _targetPos, Vector3 _launchPos, Ball.MovementType _movType)
    {
        currentTargetPosition = _targetPos;
        ballLaunchPosition = _launchPos;
        currentMovementType = _movType;

        // Any pending supershot is cleared, because this path always carries a normal hit or
        // serve.
        superShot.Reset();
        isSuperShot = false;

        if (isServing)
        {
            if (currentHitter == PlayerType.PLAYER)
            {
                player_1AI.ServeShuttlecock(Vector3.zero);
            }
            else
            {
                player_2AI.ServeShuttlecock(Vector3.zero);
            }
        }
        else
        {
            if (currentHitter == thisPlayer)
            {
                if (currentHitter == PlayerType.PLAYER)
                {
                    player_1Animator.CheckHitAccuracyRank();
                }
                if (currentHitter == PlayerType.PLAYER2)
                {
                    player_2Animator.CheckHitAccuracyRank();
                }
            }

            if (currentHitter == PlayerType.PLAYER)
            {
                player_1AI.PlayerHitShuttlecock(currentMovementType == Ball.MovementType.BackSmash);
            }
            else
            {
                player_2AI.PlayerHitShuttlecock(currentMovementType == Ball.MovementType.BackSmash);
            }
        }
    }

    /// <summary>
    /// Applies a received supershot. The attack flag sets exactly one of IsAttack and IsDefend.
    /// Ground-touch checks are suppressed and AlreadyHitBall is cleared before the animation
    /// starts. Any hitter other than PLAYER uses player_2's components.
    /// </summary>
    public void OnReceiveSupershotData(Vector3 _targetPos, Vector3 _launchPos, Ball.MovementType _movType, bool _attack, int _hitHeight)
    {
        currentTargetPosition = _targetPos;
        ballLaunchPosition = _launchPos;
        currentMovementType = _movType;

        superShot.BallType = currentMovementType;
        superShot.StartPosition = ballLaunchPosition;
        superShot.HitHeight = _hitHeight;

        isIgnoreTouchGround = true;
        ballScript.AlreadyHitBall = false;

        if (_attack)
        {
            superShot.IsAttack = true;
            superShot.IsDefend = false;
        }
        else
        {
            superShot.IsAttack = false;
            superShot.IsDefend = true;
        }

        if (!isSuperShot)
        {
            isSuperShot = true;
        }

        if (currentHitter == PlayerType.PLAYER)
        {
            superShot.StartSupershotAnimation(player_1Animator, player_1Holder.AnimAdjust, player_1Holder, currentTargetPosition);
        }
        else
        {
            superShot.StartSupershotAnimation(player_2Animator, player_2Holder.AnimAdjust, player_2Holder, currentTargetPosition);
        }
    }

    /// <summary>
    /// Shared by the three pre-fault handlers to stop input and both characters at once.
    /// </summary>
    public void ResetAllProcess()
    {
        inputHandler.DisableSwipe();
        player_1Animator.StopAnimation();
        player_2Animator.StopAnimation();
    }

    /// <summary>
    /// These subscribe directly on the animators, so they must be called after InitPlayer and with
    /// the same delegate when removing.
    /// </summary>
    public void AddPlayer1BallSavedEvent(Action<bool> _action)
    {
        player_1Animator.OnBallSavedAnimation += _action;
    }

    public void AddPlayer2BallSavedEvent(Action<bool> _action)
    {
        player_2Animator.OnBallSavedAnimation += _action;
    }

    public void RemovePlayer1BallSavedEvent(Action<bool> _action)
    {
        player_1Animator.OnBallSavedAnimation -= _action;
    }

    public void RemovePlayer2BallSavedEvent(Action<bool> _action)
    {
        player_2Animator.OnBallSavedAnimation -= _action;
    }

    /// <summary>
    /// Types other than PLAYER and PLAYER2, such as AI, are ignored by this and the next two
    /// helpers.
    /// </summary>
    public void PlayDefaultAnimation(PlayerType _type)
    {
        switch (_type)
        {
            case PlayerType.PLAYER:
                player_1Animator.CallDefaultAnimation();
                break;
            case PlayerType.PLAYER2:
                player_2Animator.CallDefaultAnimation();
                break;
        }
    }

    public void PlayMissAnimation(PlayerType _type)
    {
        switch (_type)
        {
            case PlayerType.PLAYER:
                player_1Animator.PlayMissedAnimation(false);
                break;
            case PlayerType.PLAYER2:
                player_2Animator.PlayMissedAnimation(false);
                break;
        }
    }

    public void StopAnimation(PlayerType _type)
    {
        switch (_type)
        {
            case PlayerType.PLAYER:
                player_1Animator.StopAnimation();
                break;
            case PlayerType.PLAYER2:
                player_2Animator.StopAnimation();
                break;
        }
    }

    /// <summary>
    /// Starts the ball from the stored movement type and target with a factor of 1, without running
    /// any hit animation.
    /// </summary>
    public void ForceHitBall()
    {
        ballScript.StartBallMovement(currentMovementType, currentTargetPosition, 1f);
    }

    /// <summary>
    /// A second pause is ignored so the saved scale is not overwritten with 0. For example, pausing
    /// during a 0.5 slow motion stores 0.5, and OnSyncResume restores it.
    /// </summary>
    public void OnSyncPause()
    {
        if (isGamePause)
        {
           return;
        }

        isGamePause = true;

        FXManager.instance.PauseSFX();
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Resuming without a prior pause does nothing.
    /// </summary>
    public void OnSyncResume()
    {
        if (!isGamePause)
        {
            return;
        }

        isGamePause = false;

        FXManager.instance.ResumeSFX();
        Time.timeScale = lastTimeScale;
    }

    /// <summary>
    /// Codes 1, 2 and 3 map to the poor, good and excellent amounts, and other codes add nothing.
    /// The gain is credited to currentHitter, not to whichever animator raised the event.
    /// </summary>
    public void OnUpdateSuperhotValue(int _type)
    {
        switch (currentHitter)
        {
            case PlayerType.PLAYER:
                if (_type == 1)
                {
                    player_1Holder.SuperShot.Increment(AIData.poor);
                }
                else if (_type == 2)
                {
                    player_1Holder.SuperShot.Increment(AIData.good);
                }
                else if (_type == 3)
                {
                    player_1Holder.SuperShot.Increment(AIData.excellent);
                }
                break;
            case PlayerType.PLAYER2:
                if (_type == 1)
                {
                    player_2Holder.SuperShot.Increment(AIData.poor);
                }
                else if (_type == 2)
                {
                    player_2Holder.SuperShot.Increment(AIData.good);
                }
                else if (_type == 3)
                {
                    player_2Holder.SuperShot.Increment(AIData.excellent);
                }
                break;
        }
    }

    #endregion
}

/// <summary>
/// Plain carrier for a supershot, built in OnDoubleSwipeComplete and passed out through
/// OnNetworkSupershot.
/// </summary>
public class NetworkData
{
    public Vector3 targetPos;
    public Vector3 launchPos;
    public Ball.MovementType ballType;

    public bool supershotControl;
    public int supershotHitHeight;

    public NetworkData(Vector3 _targetPos, Vector3 _launchPos, Ball.MovementType _ballType, bool _supershotControl, int _hitHeight)
    {
        targetPos = _targetPos;
        launchPos = _launchPos;
        ballType = _ballType;

        supershotControl = _supershotControl;
        supershotHitHeight = _hitHeight;
    }
}
