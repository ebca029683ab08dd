using UnityEngine;

/// <summary>
/// Shared base for player and opponent characters. It owns the StateMachine and switches Idle and
/// Serve from isServing each frame. Unity message methods here are protected and non-virtual, so
/// subclasses declare their own and must call the base ones.
/// </summary>
public class AIController : MonoBehaviour
{
    /// <summary>
    /// OpponentAI overwrites this with an accuracy roll on each return and passes it into the next
    /// target choice.
    /// </summary>
    protected bool isHitEnable = true;              //check if the next hit is enabled
    protected Vector3 oriDirection = new Vector3(0, 0, 0);   //use to reset the rotation data
    //public variables
    public bool isAIActivate = true;                //check if AI controller is activated
    
    public StateMachine stateMachine;               //access the state machine to controll the state
    public Ball ballController;                     //access the ball controller component
    public CharAnimator characterAnimator;          //access the character animator to play the animation
    public AreaCheckerController areaCheckerController;   //access the area checker in verifying any in/out range point
    public GameObject DestinationTestPosition;      //use to test out the target destination of the ball
    //protected variables
    private AnimationAdjustment animAdjust;         //the animation adjustment component
    
    protected StateType currentState;               //check the current state
    protected Vector3 defaultStandingPosition;      //capture the default standing position
    protected bool isServing;                       //serving state
    protected bool isTurn;                          //serving turn
    /// <summary>
    /// positionSign comes from Init (default -1) and decides target mirroring in OpponentAI.
    /// posSign comes from SetRotation and offsets the serve position.
    /// </summary>
    protected int positionSign;
    protected int posSign;

    /// <summary>
    /// Awake runs before OnEnable, which subscribes to stateMachine, so the machine must exist by
    /// then.
    /// </summary>
    protected void Awake()
    {
        InitStateMachine();
    }

    protected void Start()
    {
        StartFSM(); //start FSM for AI
    }

    /// <summary>
    /// Start also calls StartFSM, so the current state's start handlers run once for each of the
    /// two calls. animAdjust and the Ball lookup are set only here, so SetBallData needs Init
    /// first.
    /// </summary>
    public void Init(CharAnimator _characterAnimator, AnimationAdjustment _animAdjust, AreaCheckerController _areaCheckerController, int _posSigning = -1)
    {
        characterAnimator = _characterAnimator;
        animAdjust = _animAdjust;
        areaCheckerController = _areaCheckerController;
        positionSign = _posSigning;
        InitBallController();
        StartFSM(); //start FSM for AI
    }
    /// <summary>
    /// Initialize the state machine component
    /// </summary>
    protected void InitStateMachine()
    {
        // An existing StateMachine is reused so a second one is never added. Init always resets it
        // to Idle.
        if (gameObject.GetComponent(typeof(StateMachine)))
        {
            stateMachine = gameObject.GetComponent(typeof(StateMachine)) as StateMachine;
        }
        else
        {
            stateMachine = gameObject.AddComponent(typeof(StateMachine)) as StateMachine;
        }

        stateMachine.Init();
    }
    /// <summary>
    /// Initialize ball controller component
    /// </summary>
    protected void InitBallController()
    {
        // Needs an active object named "Ball". Otherwise Find returns null and GetComponent
        // throws.
        ballController = GameObject.Find("Ball").GetComponent(typeof(Ball)) as Ball;
    }

    /// <summary>
    /// To start FSM for AI
    /// </summary>
    void StartFSM()
    {
        stateMachine.StartStateMachine();
    }
    /// <summary>
    /// Change the character rotation
    /// </summary>
    /// <param name="_signing">1 = Player, -1 = Opponent AI</param>
    public void SetRotation(int _signing)
    {
        posSign = _signing;

        switch (_signing)
        {
            case 1:     //for player rotation
                transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                break;
            case -1:    //for AI rotation
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                break;
        }
        // Captured after rotating, so ResetRotation returns to this facing.
        oriDirection = transform.localEulerAngles;
    }
    /// <summary>
    /// Change the AI rotation for the service state
    /// </summary>
    /// <param name="_dir">The direction rotation to be changed to</param>
    public void SetServeRotation(Vector3 _dir)
    {
        transform.localRotation = Quaternion.Euler(_dir);
    }
    /// <summary>
    /// To set the AI rotatino, face to the shuttlecock GameObject
    /// </summary>
    /// <param name="_ball">Shuttlecock GameObject</param>
    public void SetRotationtoGO(GameObject _ball)
    {
        // Keeps only the yaw, so the character does not tilt toward a high shuttlecock.
        transform.LookAt(_ball.transform);
        transform.localRotation = Quaternion.Euler(new Vector3(0, transform.eulerAngles.y, 0));
    }
    /// <summary>
    /// Use to reset the AI rotation
    /// </summary>
    public void ResetRotation()
    {
        transform.localRotation = Quaternion.Euler(oriDirection);
    }

    /// <summary>
    /// Update the AI according to its state
    /// </summary>
    protected void Update()
    {
        // Read even when deactivated, so currentState stays current.
        currentState = stateMachine.GetCurrentState();  //capture the current state

        // This loop only moves between Idle and Serve. It never enters Action or End.
        if (isAIActivate)
        {
            switch (currentState)
            {
                case StateType.Idle:
                    //waiting for serve or still in the game play
                    if (isServing)
                    {
                        // Runs the Idle end and Serve start handlers before returning.
                        ChangeState(StateType.Serve);
                    }
                    break;
                case StateType.Action:
                    break;
                case StateType.Serve:
                    if (!isServing)
                    {
                        ChangeState(StateType.Idle);
                    }
                    break;
                case StateType.End:
                    break;
            }
        }
    }
    /// <summary>
    /// Enabled to allow the AI to playing the game
    /// </summary>
    public void ActivateAI()
    {
        isAIActivate = true;
    }
    /// <summary>
    /// Disable to stop the AI from playing the game
    /// </summary>
    public void DeactivateAI()
    {
        isAIActivate = false;
    }

    /// <summary>
    /// Change the FSM state
    /// </summary>
    /// <param name="_state">State</param>
    protected void ChangeState(StateType _state)
    {
        stateMachine.ChangeState(_state);
    }

    /// <summary>
    /// Set standing point after hitting the ball
    /// </summary>
    /// <param name="_pos">Standing point</param>
    public void SetAnimatorCenterPosition(Vector3 _pos)
    {
        defaultStandingPosition = _pos;
        characterAnimator.setCenterPosition(_pos);
    }
    /// <summary>
    /// Reset the character position
    /// </summary>
    /// <param name="_targetPos">Reset position</param>
    public void SetCharacterPosition(Vector3 _targetPos)
    {
        transform.position = _targetPos;
    }
    /// <summary>
    /// Change the character direction to look at the target
    /// </summary>
    /// <param name="_targetPos">Target position</param>
    public void SetCharacterLookAt(Vector3 _targetPos)
    {
        transform.LookAt(_targetPos);
    }
    /// <summary>
    /// Fly the Shuttlecock to destination
    /// </summary>
    /// <param name="_type">Type of hit</param>
    /// <param name="_targetPos">Destination</param>
    public void SetShuttlecockFly(Ball.MovementType _type, Vector3 _targetPos)
    {
        // A deactivated AI ignores launch requests.
        if (isAIActivate)
        {
            ballController.StartBallMovement(_type, _targetPos, 1f);
        }
    }
    /// <summary>
    /// store current ball data and the future data according to its state
    /// </summary>
    public void SetBallData()
    {
        // animAdjust is set only by Init, so calling this earlier throws.
        animAdjust.CaptureLaunchTime();
        characterAnimator.GetBallFutureData();
    }

    /// <summary>
    /// Call to play the hit animation
    /// </summary>
    public void PlayHitAnimation()
    {
        PlayHitAnimation(false);
    }

    /// <summary>
    /// Call to play the hit animation
    /// </summary>
    public void PlayHitAnimation(bool _isSmash)
    {
        characterAnimator.PlayAnimation(_isSmash);
    }
    /// <summary>
    /// Call to play the miss animation
    /// </summary>
    public void PlayMissAnimation()
    {
        PlayMissAnimation(false);
    }
    /// <summary>
    /// Call to play the miss animation
    /// </summary>
    public void PlayMissAnimation(bool _isSmash)
    {
        characterAnimator.PlayMissedAnimation(_isSmash);
    }
    /// <summary>
    /// To move to hit the shuttlecock within the target point
    /// </summary>
    public void MoveToHitShuttlecock()
    {
        if (isAIActivate)
        {
            PlayHitAnimation();
        }
    }

    #region serving method
    /// <summary>
    /// Call to serve the shuttlecock
    /// </summary>
    /// <param name="_targetPos">The target position of where to fly the shuttlecock</param>
    public void ServeShuttlecock(Vector3 _targetPos)
    {
        if (isAIActivate)
        {
            characterAnimator.PlayServeLow();
        }
    }
    #endregion

    /// <summary>
    /// Check if smash control is enabled
    /// </summary>
    /// <returns></returns>
    public bool CheckSmashEnable()
    {
        return characterAnimator.CheckIfCanSmash();
    }

    /// <summary>
    /// Check if AI can reach for the shuttlecock in its position
    /// </summary>
    /// <returns></returns>
    public bool CheckReachableHit()
    {
        bool temp = characterAnimator.GetCanCharacterHitBall();
        return temp;
    }
    /// <summary>
    /// Check the shuttlecock target position whether it is in the valid area
    /// </summary>
    /// <param name="_targetPos">Shuttlecock target position</param>
    /// <returns></returns>
    public bool CheckBallOutOfBound(Vector3 _targetPos)
    {
        return areaCheckerController.CheckOutSide(_targetPos);
    }
    /// <summary>
    /// Get the target position if it is converted from the out of bound 
    /// </summary>
    /// <param name="_targetPos">Target position of the shuttlecock</param>
    /// <param name="_isHit">To check if target position is in colour area</param>
    /// <returns></returns>
    public Vector3 GetOutOfBoundPosition(Vector3 _targetPos, bool _isHit)
    {
        return areaCheckerController.OutOfBound(_targetPos, _isHit);
    }

    /// <summary>
    /// Play the animation
    /// </summary>
    /// <param name="_type"></param>
    public void PlayAIAnimation(AnimationType _type)
    {
        switch (_type)
        {
            case AnimationType.IDLE:
                break;
            case AnimationType.SERVELOW:
                characterAnimator.PlayServeLow();
                break;
            case AnimationType.SERVEHIGH:
                characterAnimator.PlayServeHigh();
                break;
            case AnimationType.SERVEPLAY:
                characterAnimator.PlayServing();
                break;
            case AnimationType.SERVESTANDBY:
                characterAnimator.PlayStandby();
                break;
            case AnimationType.WIN:
                characterAnimator.PlayWinningPoint();
                break;
            case AnimationType.LOSE:
                characterAnimator.PlayLosingPoint();
                break;
        }
    }

    public void StopServingStandby()
    {
        characterAnimator.StopStandby();
    }

    public void TurnOnAnimatorMovement()
    {
        characterAnimator.TurnOnMovement();
    }

    public void TurnOffAnimatorMovement()
    {
        characterAnimator.TurnOffMovement();
    }

    /// <summary>
    /// Set serving turn
    /// </summary>
    /// <param name="_isTurn"></param>
    public void SetTurn(bool _isTurn)
    {
        isTurn = _isTurn;
    }
    /// <summary>
    /// Return serve turn
    /// </summary>
    /// <returns></returns>
    public bool GetTurn()
    {
        return isTurn;
    }
    /// <summary>
    /// To check the AI is serving or not
    /// </summary>
    /// <param name="_isServe">AI is serving</param>
    public void SetServe(bool _isServe)
    {
        isServing = _isServe;
    }
    /// <summary>
    /// Get the service state of the AI
    /// </summary>
    /// <returns></returns>
    public bool GetServe()
    {
        return isServing;
    }

    public bool GetAIActivateStatus()
    {
        return isAIActivate;
    }

    public AnimationAdjustment GetAnimationAdjustment()
    {
        return animAdjust;
    }

    public CharAnimator GetCharacterAnimator()
    {
        return characterAnimator;
    }

    #region Event Handler

    private void OnIdleStart()
    {
        PlayAIAnimation(AnimationType.IDLE);
    }

    /// <summary>
    /// The side whose turn it is plays the serve and the other side stands by. OnServeEnd stops
    /// that standby.
    /// </summary>
    private void OnServeStart()
    {
        if (isTurn)
        {
            PlayAIAnimation(AnimationType.SERVEPLAY);
        }
        else
        {
            PlayAIAnimation(AnimationType.SERVESTANDBY);
        }
    }

    private void OnServeEnd()
    {
        StopServingStandby();
    }

    private void OnActionStart()
    {
        
        if (isServing)
        {
        }
    }

    private void OnEndStart()
    {
    }

    #endregion

    #region public event handlers
    /// <summary>
    /// For enabling the event handlers
    /// </summary>
    void OnEnable()
    {
        // Each Add must be matched by a Remove in OnDisable. Delegates keep duplicates, so a
        // missing Remove makes handlers run twice after re-enabling.
        stateMachine.AddIdleStateStartEventHandler(OnIdleStart);
        stateMachine.AddServeStateStartEventHandler(OnServeStart);
        stateMachine.AddActionStateStartEventHandler(OnActionStart);
        stateMachine.AddEndStateStartEventHandler(OnEndStart);

        stateMachine.AddServeStateEndEventHandler(OnServeEnd);
    }
    /// <summary>
    /// For disabling the event handlers
    /// </summary>
    void OnDisable()
    {

        stateMachine.RemoveIdleStateStartEventHandler(OnIdleStart);
        stateMachine.RemoveServeStateStartEventHandler(OnServeStart);
        stateMachine.RemoveActionStateStartEventHandler(OnActionStart);
        stateMachine.RemoveEndStateStartEventHandler(OnEndStart);

        stateMachine.RemoveServeStateEndEventHandler(OnServeEnd);
    }
    #endregion
    public Vector3 GetServePosition()
    {
        // Both branches give the same result: 0.4 along x times posSign, plus 1 up. With posSign 1
        // at (2, 0, -3) this gives (2.4, 1, -3). posSign is 0 until SetRotation runs, so before
        // that only the height changes.
        if (transform.position.x > 0.0f)
        {
            return transform.position + new Vector3(0.4f, 0.0f, 0.0f) * posSign + new Vector3(0.0f, 1.0f, 0.0f);
        }
        else
        {
            return transform.position + new Vector3(0.4f, 0.0f, 0.0f) * posSign + new Vector3(0.0f, 1.0f, 0.0f);
        }
    }
}
