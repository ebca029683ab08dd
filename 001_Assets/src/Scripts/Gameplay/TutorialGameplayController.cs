/*
 * Runs a scripted badminton rally for a tutorial on top of the shared GameplayController flow,
 * with one human player on the negative-z side and one scripted opponent on the positive-z side.
 * InitPlayer spawns both characters, InitEventListener locates the TutorialController and wires
 * animator, ball and input events, and the reset methods then place characters, ball and serve
 * indicator for each point. Swipes, double swipes and taps are first checked against the current
 * tutorial step, and each accepted player hit advances that step. The opponent's reply is then
 * forced to a fixed target and shot type chosen by the step number. Hitter, sender, target and
 * movement type are shared fields, rewritten on every hit.
 */
using System;
using UnityEngine;

public class TutorialGameplayController : GameplayController
{
    // Utilities
    private CharDataHolder            playerHolder;
    private CharDataHolder            opponentHolder;
    private CharAnimator              playerAnimator;
    private CharAnimator              opponentAnimator;

    private UnityEngine.GameObject    player;
    private UnityEngine.GameObject    opponent;
    private PlayerAI                  playerAI;
    private OpponentAI                opponentAI;

    [HideInInspector]
    public System.Action              OnBeginTutorial;

    [HideInInspector]
    public TutorialController         tutorialController;

    /// <summary>
    /// Sign of each character's court side; the player uses negativeSign and the opponent
    /// positiveSign, matching the z of -4 and +4 given in ResetCenterPosition.
    /// </summary>
    private int                       playerPositionSign;
    private int                       opponentPositionSign;
    private string                    opponentServePos;

    private UnityEngine.GameObject    playerName;
    private UnityEngine.GameObject    opponentName;
    private UnityEngine.GameObject    playerCircle;
    //--------------------------------------------------------------------------------------

    // Unity Callback
    //--------------------------------------------------------------------------------------

    // Update is called once per frame
	private void Update()
	{
        base.Update();

        if (isBothReady) 
        {
            
        }
	}
    //--------------------------------------------------------------------------------------

    
    // GamePlay Script function
    //--------------------------------------------------------------------------------------
    public override void InitPlayer(UnityEngine.GameObject _charModel, CharacterData _charData, PlayerType _playerType)
    {
        // PLAYER2 and AI both build the single opponent, which is always initialised as
        // PlayerType.AI, so a tutorial has exactly one scripted rival.
        switch (_playerType) 
        {
            case PlayerType.PLAYER: 
            {
                player = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(_charModel, AIData.neSpawnPos, Quaternion.identity);
                player.name             = "Player";
                playerHolder            = player.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                playerHolder.Init(PlayerType.PLAYER, _charData, areaCheckerHandler, 1, true);
        
                CustomizationLoad cLoad = player.GetComponent(typeof(CustomizationLoad)) as CustomizationLoad;
                cLoad.LoadCharacter(playerHolder.CharData);

                playerAnimator          = playerHolder.CharAnimator;
                playerAI                = playerHolder.PlayerAIController;
                playerAI.SetRotation(negativeSign);
                // Parks the player at a fixed distant point after spawning; ResetServicePosition
                // later places it on its service spot.
                player.transform.position = new Vector3(999, 999, -999);

                // Each character starts with 100 credited to its super shot meter, so the super
                // shot steps need no charging rally first.
                playerHolder.SuperShot.Increment(100);
                break;
            }
            case PlayerType.PLAYER2:
            case PlayerType.AI: 
            {
                opponent = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(_charModel, AIData.poSpawnPos, Quaternion.identity);
                opponent.name           = "Opponent";
                opponentHolder          = opponent.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
                opponentHolder.Init(PlayerType.AI, _charData, areaCheckerHandler, 1, true);

                opponentAnimator        = opponentHolder.CharAnimator;
                opponentAI              = opponentHolder.OpponentAIController;
                opponentAI.SetRotation(positiveSign);
                opponent.transform.position = new Vector3(999, 999, 999);

                opponentHolder.SuperShot.Increment(100);
                break;
            }
        }

        // These signs are set on every call, whatever _playerType was, so they hold once either
        // character has been created.
        playerPositionSign      = negativeSign;
        opponentPositionSign    = positiveSign;

    }

    public override void InitEventListener()
    {
        // Needs a scene object named exactly "TutorialController"; it must be found before
        // AddEventListener, which subscribes to its OnStartTutorial event.
        tutorialController = GameObject.Find("TutorialController").GetComponent<TutorialController>() as TutorialController;
        // Both animators are read here, so InitPlayer must have run for both characters before
        // this call.
        AddEventListener();
    }

    public override void InitCamera()
    {
        CameraManager.instance.SetTarget(player);
        CameraManager.instance.SetBallTarget(ball);
        CameraManager.instance.SetupCloseUpCamera(player, opponent);
    }

    public override void ResetServicePosition(int _score)
    {
        // Even scores serve from the right service boxes and odd scores from the left; for example
        // a score of 0 or 2 uses the right boxes and enables the "ServiceRight" collider, while 3
        // uses the left ones.
        if (_score % 2 == 0) 
        {
            playerAI.SetCharacterPosition(AIData.southRightServeicePosition);
            opponentAI.SetCharacterPosition(AIData.northRightServeicePosition);
            servingSide = ServeSide.LEFT;
            areaCheckerHandler.TriggerColliderOnOff(true, "ServiceRight");
            areaCheckerHandler.SetCurrentServiceBounds("ServiceRight");
        }
        else 
        {
            playerAI.SetCharacterPosition(AIData.southLeftServicePosition);
            opponentAI.SetCharacterPosition(AIData.northLeftServicePosition);
            servingSide = ServeSide.RIGHT;
            areaCheckerHandler.TriggerColliderOnOff(true, "ServiceLeft");
            areaCheckerHandler.SetCurrentServiceBounds("ServiceLeft");
        }
    }

    public override void ResetStarter()
    {
        playerAI.SetServe(isServing);
        opponentAI.SetServe(isServing);

        // Only PLAYER and AI are handled; with any other starter both turn flags keep the values
        // set before and the indicator stays where it was.
        switch (currentStarter) 
        {
            case PlayerType.PLAYER:
            {
                playerAI.SetTurn(true);
                opponentAI.SetTurn(false);
                // The indicator is put at a fixed height of 2.2 over the starter and then hidden
                // at the end of the method.
                serveIndicator.transform.position = new Vector3(player.transform.position.x, 2.2f, player.transform.position.z);
                break;
            }
            case PlayerType.AI:
            {
                playerAI.SetTurn(false);
                opponentAI.SetTurn(true);
                serveIndicator.transform.position = new Vector3(opponent.transform.position.x, 2.2f, opponent.transform.position.z);
                break;
            }
        }

        serveIndicator.SetActive(false);
    }

    public override void ResetAnimation()
    {
        // Stopping, turning off root movement and restarting clears any swing or run left over
        // from the last point before the next serve.
        playerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();

        playerAnimator.TurnOffMovement();
        opponentAnimator.TurnOffMovement();

        playerAnimator.StartAnimation();
        opponentAnimator.StartAnimation();
    }

    public override void ResetCenterPosition()
    {
        playerAI.SetAnimatorCenterPosition(new Vector3(0, 0, -4));
        opponentAI.SetAnimatorCenterPosition(new Vector3(0, 0, 4));
    }

    public override void ResetBallPosition()
    {
        switch (currentStarter) 
        {
            case PlayerType.PLAYER:
            {
                // The ball starts in the server's serving hand, so this must follow ResetStarter
                // and ResetServicePosition, which fix who serves and where they stand.
                ballScript.SetPosition(playerAnimator.GetServerBallPosition());
                break;
            }
            case PlayerType.AI:
            {
                ballScript.SetPosition(opponentAnimator.GetServerBallPosition());
                break;
            }
        }

        // Every tutorial point uses a smash multiplier of 0.8.
        ballScript.SmashMutiplier = 0.8f;
    }

    public void AddEventListener()
    {
        // Calls the base listeners first and then adds the tutorial's own; every subscription uses
        // +=, so calling this twice would run each handler twice.
        base.AddEventListener();

        playerAnimator.OnBallHit        += OnBallHit;
        opponentAnimator.OnBallHit      += OnBallHit;

        playerAnimator.OnBallServe      += OnServeShuttlecock;
        opponentAnimator.OnBallServe    += OnServeShuttlecock;

        playerAnimator.OnSuperShotCharge    += OnUpdateSuperhotValue;
        opponentAnimator.OnSuperShotCharge  += OnUpdateSuperhotValue;

        // Only the player's hit animation locks swipe input; the opponent's swing leaves input as
        // it is.
        playerAnimator.OnHitAnimationRunning += inputHandler.DisableSwipe;

        // Net collision is switched off for the ball, and a net hit only stops both characters'
        // animations through TouchGroundAnim.
        ballScript.EnableNetCollision = false;
        OnBallHitNet                += TouchGroundAnim;

        tutorialController.OnStartTutorial              += inputHandler.EnableSwipe;

        // Clearing OnRoundOver first removes any handlers added earlier, so TutorialEnd is the
        // only round-over reaction.
        OnRoundOver = null;
        OnRoundOver                 += TutorialEnd;
    }

    public void RemoveEventListerner()
    {
        RemoveEventListener();

        // Assigning null drops every subscriber on these delegates, not only the ones added in
        // AddEventListener.
        playerAnimator.OnBallHit        = null;
        opponentAnimator.OnBallHit      = null;

        playerAnimator.OnBallServe      = null;
        opponentAnimator.OnBallServe    = null;


        playerAnimator.OnSuperShotCharge        = null;
        opponentAnimator.OnSuperShotCharge      = null;

        playerAnimator.OnHitAnimationRunning    = null;

        OnSmashing                  = null;

        OnBallHitNet                = null;
    }

    public override void OnStartGame()
    {
        // The starter becomes the first hitter, and the tutorial opens at step 0.
        currentHitter = currentStarter;
        tutorialController.BeginTutorial(0);
        isTaptoStart = false;
    }

    public override void OnAIServeBall()
    {

    }

    public override void TouchGroundAnim()
    {
        playerAnimator.StopAnimation();
        opponentAnimator.StopAnimation();
    }

    public override void RoundOverAnim(PlayerType _winner)
    {
        if (_winner == PlayerType.PLAYER) 
        {
            playerAnimator.PlayWinningPoint();
            opponentAnimator.PlayLosingPoint();
        }
        else if (_winner == PlayerType.AI) 
        {
            playerAnimator.PlayLosingPoint();
            opponentAnimator.PlayWinningPoint();
        }
    }
    //--------------------------------------------------------------------------------------


    // Serve Callback
    //--------------------------------------------------------------------------------------
    public override void OnServeComplete() 
    {   
        playerAI.SetServe(isServing);
        opponentAI.SetServe(isServing);

        playerAnimator.ForceIdle();
        opponentAnimator.ForceIdle();

        playerAI.TurnOnAnimatorMovement();
        opponentAI.TurnOnAnimatorMovement();
    }

    
    // Hit Shuttlecock
    //--------------------------------------------------------------------------------------
    public override void OnPlayerHitBall() 
    {   
        // Set Tutorial
        tutorialController.GotoNextTutorial();

        // Set timer to AI Serve
        isAlreadyServe = true;
        
        // Set Ball Target Position and Ball Movement Type
        if (isSuperShot) 
        {
            ballScript.SetPosition(superShot.StartPosition);
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else 
        {
            // ballLaunchPosition was stored by the last OnSwipeComplete, so the ball leaves from
            // the point computed for that swipe.
            ballScript.SetPosition(ballLaunchPosition);

            // Stamina cost depends on the shot type the swipe chose, taken from 100.
            staminaDecrementValue = GetDecrementValue(playerAI.BallType);
            playerHolder.Stamina.Decrement(staminaDecrementValue, 100);

            playerAI.HitShuttlecock();
        }

        currentTargetPosition   = ballScript.GetTargetPosition();
        currentMovementType     = ballScript.GetCurrentMovementType();
        // The landing marker is drawn just above the ground, at y 0.01, under the ball's target.
        marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);

        // Record Ball Movement
        currentSender         = currentHitter;
        // Hand the rally over: the player becomes the sender, which OnUpdateSuperhotValue credits,
        // and the opponent becomes the hitter.
        currentHitter         = currentOpponent;
        playerAI.SetTurn(false);
        opponentAI.SetTurn(true);

        // The opponent only runs to receive during a rally; while serving it does not move.
        if (!isServing && currentHitter == PlayerType.AI) 
        {
            opponentAI.SetBallData();
            OpponentMovetoHitBall();
        }

        // Reset Input
        inputHandler.Reset();
    }

    public void OpponentMovetoHitBall()
    {
        // The step type picks a scripted reply: steps 2 to 4 send the ball to (0, 0, -6), which is
        // the centre of the player's side, as a drive for 2 and a clear for 3 and 4, and step 5
        // fires an opponent super shot. Any other type leaves the opponent where it is.
        int _tutorialType = tutorialController.GetTutorialType();

        switch (_tutorialType) 
        {
            case 2:
            {
                // These values are used by SetShuttlecockFly in OnOpponentHitBall, so the
                // opponent's shot follows this script and not its own AI.
                currentTargetPosition  = new Vector3(0, 0, -6);
                currentMovementType    = Ball.MovementType.Drive;

                opponentAI.MoveToHitShuttlecock();
                break;
            }
            case 3:
            {
                currentTargetPosition  = new Vector3(0, 0, -6);
                currentMovementType    = Ball.MovementType.Clear;

                opponentAI.MoveToHitShuttlecock();
                break;
            }
            case 4:
            {            
                currentTargetPosition  = new Vector3(0, 0, -6);
                currentMovementType    = Ball.MovementType.Clear;

                opponentAI.MoveToHitShuttlecock();
                break;
            }
            case 5:
            {
                OnActiveSuperShot(opponentHolder, opponent.transform.position, playerPositionSign);
                break;
            }
        }
    }

    public override void OnOpponentHitBall() 
    {   
        // Starts the tutorial prompt for the current step, and swipes stay locked until the prompt
        // enables them again.
        tutorialController.BeginTutorial();

        inputHandler.DisableSwipe();
        
        // Check If Super Shot Launch
        if (isSuperShot) 
        {
            ballScript.SetPosition(superShot.StartPosition);
            superShot.OnSuperShotHit();
            ballScript.ResetMoveSpeed();
        }
        else 
        {   
            // The first opponent hit of the rally is its serve, which uses servingSide and the
            // opponent's character data.
            if (!isAlreadyServe) 
            {
                opponentAI.AIServeShuttlecock(servingSide, opponentHolder.CharData);
                isAlreadyServe = true;
            }
            else 
            {
                opponentAI.HitShuttlecock();
                opponentAI.SetShuttlecockFly(currentMovementType, currentTargetPosition);
            }
            
            staminaDecrementValue = GetDecrementValue(opponentAI.GetOpponentAIBallType());
            opponentHolder.Stamina.Decrement(staminaDecrementValue, 100);
        }
        
        // Add Variable Data
        playerAI.SetBallData();
        // Target and movement type are read back from the ball after launch, so the marker and
        // later logic follow the real flight.
        currentTargetPosition   = ballScript.GetTargetPosition();
        currentMovementType     = ballScript.GetCurrentMovementType();
        marker.transform.position = new Vector3(currentTargetPosition.x, 0.01f, currentTargetPosition.z);

        // Record Ball Movement
        currentSender         = currentHitter;
        currentHitter         = PlayerType.PLAYER;
        playerAI.SetTurn(true);
        opponentAI.SetTurn(false);

        // The player is moved automatically to where the ball will drop, so the tutorial only asks
        // for the swipe.
        playerAnimator.MoveCharacterToDropPoint();
    }

    public override void OnSwipeComplete() 
    {       
        // Mode 1 checks a single swipe against the current step; a swipe it rejects returns before
        // swipes are disabled, so the player can try again.
        if (!tutorialController.OnCheckIfInputValid(inputHandler.MSwipeType, 1)) 
        {
            return;
        }

        inputHandler.DisableSwipe();

        // While a super shot attack is running, the swipe is used up but no shot is made.
        if (superShot.IsAttack) 
        {
            return;
        }

        isSuperShot = false;

        // Swipe Data
        // ---------------------------------------------------
        currentSwipeType    = inputHandler.MSwipeType;
        currentSwipeData    = inputHandler.SwipeDataList;
        // ---------------------------------------------------

        // Define Launch Position and target
        Vector3            _targetPos       = Vector3.zero;
        Vector3            _launchPos       = Vector3.zero;
        Ball.MovementType  _movementType    = Ball.MovementType.None;

        // Get launch position
        if (isServing) 
        {
            _launchPos = playerAnimator.GetServerBallPosition();
        }
        else 
        {
            isCanSmash      = playerAnimator.CheckIfCanSmash();
            _launchPos      = playerHolder.CharAnimator.GetBallLaunchPosition(false);
        }

        // GetBallData fills in launch point, target and shot type for a shot aimed at the
        // opponent's side, and the next call adjusts the target for shots that would land out.
        GetBallData(ref _launchPos, ref _targetPos, ref _movementType, playerHolder, opponentPositionSign);

        _targetPos  = playerAI.OutOfBoundBallTargetPos(_targetPos, _movementType, playerHolder.CharData);

        // switch input movement type to back smash for tutorial
        if (inputHandler.MSwipeType == InputController.SwipeType.SOUTH_LONG || 
            inputHandler.MSwipeType == InputController.SwipeType.SOUTH_SHORT) 
        {
            playerAI.BallType = currentMovementType = Ball.MovementType.BackSmash;
        }


        // Player Hit Ball
        playerAI.PlayerHitShuttlecock(playerAI.BallType == Ball.MovementType.BackSmash);

        playerAnimator.StopSlowMo();

        // These are kept for OnPlayerHitBall, which reads them when the hit animation reaches the
        // ball.
        currentTargetPosition   = _targetPos;
        ballLaunchPosition      = _launchPos;
    }

    public override void OnDoubleSwipeComplete() 
    {   
        // Mode 2 checks a double swipe against currentSwipeType, which is the type stored by the
        // last OnSwipeComplete and not the swipe now in the input handler.
        if (!tutorialController.OnCheckIfInputValid(currentSwipeType, 2)) 
        {
            return;
        }
        
        inputHandler.DisableSwipe();

        playerAnimator.InterruptPlayAnimation();

        // Player Launch Super Shot
        if (!isServing) 
        {
            OnActiveSuperShot(playerHolder, player.transform.position, opponentPositionSign);
        }

        if (isSuperShot) 
        {
            playerAnimator.StopSlowMo();
            inputHandler.DisableSwipe();
        }
        else 
        {
            // If no super shot became active, the gesture is handled as an ordinary swipe, which
            // runs the mode 1 check again.
            OnSwipeComplete();
        }
    }

    
    public override void OnTapMove(Vector3 _pos)
    {
        // Taps count only while swipes are enabled, so taps during animations or prompts are
        // ignored.
        if (!inputHandler.GetEnableSwipe()) 
        {
            return;
        }

        // check if tap ungunking
        if (tutorialController.OnCheckIfInputValid(currentSwipeType, 4)) 
        {
            inputHandler.DisableSwipe();
            tutorialController.GotoNextTutorial();
            tutorialController.BeginTutorial();
        }

        // check if coming back tp menu
        if (tutorialController.OnCheckIfInputValid(currentSwipeType, 3)) 
        {
            inputHandler.DisableSwipe();
            SceneManager.GetInstance().BackToMenu();
        }
    }

    public override void OnSyncAreaChecker()
    {   
        SwapAreaChecker();
    }
    //--------------------------------------------------------------------------------------


    // Custom Function
    //--------------------------------------------------------------------------------------
    public override void CheckPlayerServe(PlayerType _type, bool _firstRound, int _score)
    {   
        // The arguments are ignored: the player starts every tutorial point.
        currentStarter      = PlayerType.PLAYER;
    }
    
    public override void OnPlayerLoadComplete()
    {

    }

    public override void RunDebugMode()
    {
        
    }
    //--------------------------------------------------------------------------------------


    // Tutorial Script Function
    //--------------------------------------------------------------------------------------
    public void OnBeginTutorialUI(int _value)
    {  
        // The tutorial box opens for any value; 1 to 5 add nothing else, and other values also
        // write a log message.
        uiController.ActivateUI(true, "TutorialBox");

        switch (_value) 
        {
            case 1:
                break;

            case 2:
                break;

            case 3:
                break;

            case 4:
                break;

            case 5:
                break;

            default:
                Debug.Log("TutorialUI : Please enter valid value to active tutorial UI ...");
                break;
        }
    }

    public void TutorialEnd(PlayerType _winner)
    {
        // Replaces the normal round-over flow: the next tutorial step starts, and swipes and
        // player input are enabled again.
        tutorialController.BeginTutorial();
        inputHandler.EnableSwipe();
        inputHandler.SetIsPlayerInputEnabled(true);
    }
    //--------------------------------------------------------------------------------------


    // SuperShot
    //--------------------------------------------------------------------------------------
    public void OnUpdateSuperhotValue(int _type)
    {
        // Charge goes to currentSender, the last character whose hit was recorded. _type 1, 2 and
        // 3 give AIData.poor, good and excellent; any other type, or a sender that is neither
        // PLAYER nor AI, adds nothing.
        switch (currentSender) 
        {
            case PlayerType.PLAYER:
            {
                if (_type == 1) 
                {
                    playerHolder.SuperShot.Increment(AIData.poor);
                }
                else if (_type == 2) 
                {
                    playerHolder.SuperShot.Increment(AIData.good);
                }
                else if (_type == 3)  
                {
                    playerHolder.SuperShot.Increment(AIData.excellent);
                }
                break;
            }
            case PlayerType.AI:
            {
                if (_type == 1) 
                {
                    opponentHolder.SuperShot.Increment(AIData.poor);
                }
                else if (_type == 2) 
                {
                    opponentHolder.SuperShot.Increment(AIData.good);
                }
                else if (_type == 3)  
                {
                    opponentHolder.SuperShot.Increment(AIData.excellent);
                }
                break;
            }
        }
    }
    //--------------------------------------------------------------------------------------


    // Extend variable
    //--------------------------------------------------------------------------------------
    public override void RemovePlayerData()
    {
        // Both spawned characters are destroyed; the holder, animator and AI fields still point to
        // their components.
        UnityEngine.Object.Destroy(player);
        UnityEngine.Object.Destroy(opponent);
    }

    public override void RepositionPlayerData()
    {

    }
    //--------------------------------------------------------------------------------------
}
