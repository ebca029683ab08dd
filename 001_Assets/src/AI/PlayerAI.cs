/*
 * Handles the player's side of the rally on top of AIController. A hit either starts a serve or
 * plays the hit animation. OutOfBoundBallTargetPos stores the shot's target and type so the
 * parameterless HitShuttlecock can launch the shuttlecock later.
 */
using UnityEngine;

public class PlayerAI : AIController
{
    private AIBallController aiBallController;
    private AreaCheckerController areaCheckerController;
    private Vector3 ballPosition;
    private Vector3 targetPosition;
    private bool isSmashEnable;
    private Ball.MovementType ballType = Ball.MovementType.Drive;

    private void Awake()
    {
        // base.Awake sets up the state machine that the base Update reads every frame; without it
        // that read would hit a null reference.
        base.Awake();
        aiBallController = GameObject.Find("Scripts").GetComponent<AIBallController>();
        // This assigns PlayerAI's own areaCheckerController, which hides the base field of the
        // same name. Base helpers such as CheckBallOutOfBound still use the base field.
        areaCheckerController = GameObject.Find("AreaChecker").GetComponent<AreaCheckerController>();
    }

    // Use this for initialization
    private void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
    }
    public void PlayerHitShuttlecock(bool _smashControl)
    {
        if (isServing)
        {
            // The base ServeShuttlecock ignores the target it is given and only plays the low
            // serve animation while the AI is active.
            ServeShuttlecock(Vector3.zero);
        }
        else
        {
            PlayHitAnimation(_smashControl);
        }
    }

    public Vector3 OutOfBoundBallTargetPos(Vector3 _targetPos, Ball.MovementType _ballType, CharacterData _charData = null)
    {
        // When CheckOutSide returns false, an accuracy roll decides how OutOfBound reworks the
        // target. This branch reads _charData, so it needs a non-null argument.
        if (!areaCheckerController.CheckOutSide(_targetPos))
        {
            bool accuracyResult = AIStatController.GetAccuracyResultByStat(_charData.Accuracy + _charData.AffectedAccuracy);
            _targetPos = areaCheckerController.OutOfBound(_targetPos, accuracyResult);
        }
        // Stored for the parameterless HitShuttlecock, which launches whatever target and type
        // were saved last.
        targetPosition = _targetPos;
        ballType = _ballType;
        return _targetPos;
    }

    public void HitShuttlecock()
    {
        SetShuttlecockFly(ballType, targetPosition);
    }

    public void HitShuttlecock(Ball.MovementType _ballType, Vector3 _targetPos)
    {
        SetShuttlecockFly(_ballType, _targetPos);
    }


    public Vector3 GetCurrentPlayerPosition()
    {
        return transform.position;
    }
    public Vector3 TargetPosition { get { return targetPosition; } set { targetPosition = value; } }
    public Ball.MovementType BallType { get { return ballType; } set { ballType = value; } }
}
