/*
 * Moves a ball each frame along the trajectory of the current shot type, and answers questions
 * about where it will be. StartBallMovement builds control points in GetCurvePoints and loads them
 * into BezierCurve; each frame, Update then advances currentCurveRatio by increment × deltaTime ×
 * ballMovementSpeed × moveSpeedRate and samples that curve. Smash instead moves in a straight line
 * and FreeFall accumulates gravity. When a shot lands, OnTouchingGround chains into a short Bounce
 * curve, which ends in LieOnGround. Every frame Update also linecasts for the net and checks for
 * passing under it, raising the Action callbacks. The prediction methods use the stored curve
 * state with oriMoveSpeedRate rather than the live rate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Selects the branch that every switch below takes; None makes Update only record the
    /// position.
    /// </summary>
    public MovementType CurrentMovementType { get; private set; }
    /// <summary>
    /// Amount added to the FreeFall fall step per second; the accumulated step is applied each
    /// frame.
    /// </summary>
    public float gravity = 0.1f;

    public float rotateSpeed = 100f; //Bezier ball rotation speed
    /// <summary>
    /// Accumulated FreeFall step. Reset zeroes it, so each fall starts from rest.
    /// </summary>
    private Vector3 currentGravity = Vector3.zero;

    /// <summary>
    /// Per-shot speed factor passed to StartBallMovement; it scales curve progress, smash speed and
    /// rotation.
    /// </summary>
    private float ballMovementSpeed = 1f;

    /// <summary>
    /// Live multiplier used for movement. Start overwrites it from the saved ball-speed setting
    /// unless that setting is blocked.
    /// </summary>
    public float moveSpeedRate = 1.55f;
    public float normalSpeedRate = 1.55f;
    public float slowSpeedRate = 1.3f;
    public float fastSpeedRate = 1.85f;

    private float baseSmashSpeed = 15f; //Base smash speed
    private float baseSmashMultiplier = 5f; //Base smash multiplier

    /// <summary>
    /// Copy of moveSpeedRate taken in Start after the setting is applied. ResetMoveSpeed restores
    /// it, and the time predictions use it.
    /// </summary>
    public float oriMoveSpeedRate;

    private Transform thisTransform;

    private SphereCollider thisCollider;
    /// <summary>
    /// Position at the end of the previous Update; net linecasts and travel-direction rotation span
    /// from here to the current position.
    /// </summary>
    private Vector3 lastPosition = Vector3.zero;

    /// <summary>
    /// Point where the current curve crosses the net, as reported by BezierCurve;
    /// CheckCrossUnderNet measures the ball's distance from it.
    /// </summary>
    private Vector3 crossNetPosition = Vector3.zero;

    private SpiralEffect thisTrailRenderer;

    private BezierCurve bezierCurveScript;

    public Net targetNet;
    private Transform netTransform;
    private bool enableNetCollision = true;

    private float ballRadius;
    private float smashMultiplier = 1f;

    private float netShotHeightMultiplier = 1f;

    private float currentCurveRatio;
    private float currentCurveIncrement;

    /// <summary>
    /// Extra clearance above 1 + ballRadius that the generated curves must have at the net crossing
    /// before StartBallMovement accepts them.
    /// </summary>
    public float touchNetoffset;
    private Vector3 linearBallMovementDirection;
    /// <summary>
    /// End point of the current motion: the last curve point, the smash target, or the current
    /// position after Reset.
    /// </summary>
    private Vector3 targetPosition;
    private int positionSign;
    /// <summary>
    /// Set per curve shot by comparing the cross-net height with the net height plus the ball
    /// radius.
    /// </summary>
    private bool canBallCrossNet;
    private bool hasHitNet;
    private bool hasRoundEnded;
    private bool hasReachApex;
    private bool isAlreadyHitBall;
    private bool stopRotate;

    /// <summary>
    /// Scratch list used while building the longer curves; it is recreated per call and cleared
    /// once converted to an array.
    /// </summary>
    private List<Vector3> curveList;

    /// <summary>
    /// Predicted position together with the seconds the ball needs to get there.
    /// </summary>
    public struct FutureData
    {
        public float timeToReach;
        public Vector3 position;
    }

    public enum MovementType
    {
        None,
        FreeFall,
        Bounce,
        Clear,
        UnderarmClear,
        Drive,
        DropShot,
        Net,
        BackSmash,
        Smash,
        Flat,
        Cinematics,
        Test_Curve,
        SUPERSHOT,
    }

    /// <summary>
    /// Raised from OnTouchingGround, so once at each shot landing; the Bounce that follows ends in
    /// LieOnGround without raising it.
    /// </summary>
    public Action OnBallTouchedGround;
    public Action OnBallHitNet;
    /// <summary>
    /// Raised by CheckCrossUnderNet on each frame the ball stays within range of a low crossing
    /// point, so it can fire repeatedly.
    /// </summary>
    public Action OnBallCrossUnderNet;

    /// <summary>
    /// Caches components; the object needs a SphereCollider and a BezierCurve, and a child needs a
    /// SpiralEffect, or later calls fail on null.
    /// </summary>
    void Awake()
    {
        thisTransform = transform;
        thisCollider = GetComponent<SphereCollider>();
        thisTrailRenderer = GetComponentInChildren<SpiralEffect>();
        bezierCurveScript = GetComponent<BezierCurve>();
    }

    // Use this for initialization
    void Start ()
    {
        // Radius is read here, after Awake has cached the collider; the net clearance tests add it
        // to heights.
        ballRadius = thisCollider.radius;
        
        CurrentMovementType = MovementType.None;

        // The setting must be applied before the copy below, otherwise oriMoveSpeedRate would keep
        // the inspector value.
        SetBallSpeedBySetting();
        oriMoveSpeedRate = moveSpeedRate;
    }

    // Update is called once per frame
    void Update ()
    {
        if (CurrentMovementType != MovementType.None)
        {
            UpdateBallMovement();

            if (!stopRotate)
                UpdateBallRotation();

            // AlreadyHitBall is set when a curve shot starts, so this latches HasReachApex once,
            // on the first frame past the apex, and then disarms itself.
            if (GetHasReachedApex() && AlreadyHitBall)
            {
                HasReachApex = true;
                AlreadyHitBall = false;
            }

            // FreeFall skips net checks, so after OnHittingNet switches to it the net is not hit
            // again on later frames.
            if (CurrentMovementType != MovementType.FreeFall)
            {
                if (enableNetCollision)
                    CheckNetCollision();

                CheckCrossUnderNet();
            }
        }
        lastPosition = thisTransform.position;
    }

    /// <summary>
    /// Must run before any curve shot, because GetCurvePoints and StartBallMovement read
    /// targetNet's collider and height.
    /// </summary>
    public void InitNet()
    {
        if (targetNet)
        {
            targetNet.Initialize();

            netTransform = targetNet.transform;
        }
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    /// <summary>
    /// Stops motion and clears shot flags without changing rotation; targetPosition becomes the
    /// current spot so it no longer points at the old target.
    /// </summary>
    public void Reset()
    {
        OnTrailDisable();

        CurrentMovementType = MovementType.None;
        currentGravity = Vector3.zero;
        hasHitNet = false;

        AlreadyHitBall = false;
        HasReachApex = false;
        targetPosition = thisTransform.position;
    }

    /// <summary>
    /// Advances the position for the current type. With ratio increment 0.3, speed 1 and rate 1.55,
    /// a Clear gains 0.465 ratio per second and lands after about 2.15 seconds.
    /// </summary>
    private void UpdateBallMovement()
    {
        switch (CurrentMovementType)
        {
            case MovementType.FreeFall:

                // The accumulated step is added to the position once per frame; the ball lies down
                // once its y falls below 0.01.
                currentGravity += Vector3.down * gravity * Time.deltaTime;
                thisTransform.position = thisTransform.position + currentGravity * moveSpeedRate;

                if (transform.position.y < 0.01f)
                    LieOnGround();

                break;
                
            case MovementType.Bounce:

                // A Bounce reaching ratio 1 ends directly in LieOnGround, not OnTouchingGround, so
                // no new bounce and no callback follow.
                currentCurveRatio += currentCurveIncrement * Time.deltaTime * ballMovementSpeed * moveSpeedRate;
                thisTransform.position = bezierCurveScript.GetPosition(currentCurveRatio);

                if (currentCurveRatio >= 1f)
                    LieOnGround();

                break;

            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Flat:
            case MovementType.Cinematics:

                currentCurveRatio += currentCurveIncrement * Time.deltaTime * ballMovementSpeed * moveSpeedRate;
                thisTransform.position = bezierCurveScript.GetPosition(currentCurveRatio);

                // Landing is detected only by the ratio reaching 1, not by height, so the curve's
                // last point decides where the ball lands.
                if (currentCurveRatio >= 1f)
                    OnTouchingGround();

                break;

            case MovementType.Smash:

                // Speed is (15 + ballMovementSpeed × 5) × moveSpeedRate; with 1 and 1.55 that is
                // 31 units per second along the normalized direction.
                thisTransform.position = thisTransform.position + linearBallMovementDirection *
                    Time.deltaTime * (baseSmashSpeed + ballMovementSpeed * baseSmashMultiplier) * moveSpeedRate;

                // Smash ends as soon as the ball is at or below the target's height, wherever it
                // is horizontally.
                if (targetPosition.y >= thisTransform.position.y)
                    OnTouchingGround();

                break;

            case MovementType.Test_Curve:

                currentCurveRatio += currentCurveIncrement * Time.deltaTime * ballMovementSpeed * moveSpeedRate;
                thisTransform.position = bezierCurveScript.GetPosition(currentCurveRatio);

                if (currentCurveRatio >= 1f)
                {
                    // The type is switched first, so OnTouchingGround takes its default branch and
                    // lays the ball down instead of bouncing it.
                    CurrentMovementType = MovementType.FreeFall;
					OnTouchingGround();
                }
                break;
        }
    }


    /// <summary>
    /// Curve and smash types face the direction travelled since the last frame; FreeFall faces
    /// straight down; Bounce faces its end point.
    /// </summary>
    private void UpdateBallRotation()
    {
        Vector3 currentPosition = thisTransform.position;
        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Smash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:

                Vector3 targetDirection = currentPosition - lastPosition;
                RotateTowards(targetDirection);
                break;

            case MovementType.FreeFall:

                RotateTowards(Vector3.down);
                break;

            case MovementType.Bounce:

                targetDirection = targetPosition - currentPosition;
                RotateTowards(targetDirection);
                break;
        }
    }

    /// <summary>
    /// Passes an empty point array and an increment of 0, so the curve is generated and the
    /// per-type default increment is used.
    /// </summary>
    public void StartBallMovement(MovementType ballMovementType, Vector3 targetPosition, float ballMovementSpeed = 1f)
    {
        StartBallMovement(ballMovementType, targetPosition, new Vector3[] { }, 0f, ballMovementSpeed);
    }

    /// <summary>
    /// Prepares the trajectory for the given type, then sets CurrentMovementType and
    /// ballMovementSpeed last. Custom points are used when the array is non-empty, and a custom
    /// increment when it is above 0.
    /// </summary>
    private void StartBallMovement(MovementType ballMovementType, Vector3 targetPosition, Vector3[] curvePoints, float curveRatioIncrement = 0f, float ballMovementSpeed = 1f)
    {
        bool hasCustomCurve = false;
        bool hasCustomBallMovementSpeed = false;

        //Reset hitting of ball when serve shot/ flick shot
        HasReachApex = false;
        OnTrailDisable();

        if (curvePoints.Length > 0)
        {
            hasCustomCurve = true;
        }

        if (curveRatioIncrement > 0f)
        {
            hasCustomBallMovementSpeed = true;
        }

        switch (ballMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:
                {
                    float touchNetHeightOffset = 0f;

                    // Arms the apex latch in Update; only curve shots set it, so Smash never
                    // triggers that latch.
                    AlreadyHitBall = true;

                    if (!hasCustomCurve)
                    {
                        // Rebuilds the curve with the height offset raised by 0.1 each pass until
                        // its net crossing is above 1 + ballRadius + touchNetoffset, for roughly
                        // 50 passes at most. Types whose points ignore heightOffset produce the
                        // same curve on each pass.
                        do
                        {
                            curvePoints = GetCurvePoints(ballMovementType, targetPosition, touchNetHeightOffset);
                            bezierCurveScript.Initiate(curvePoints.Length, curvePoints);

                            touchNetHeightOffset += 0.1f;

                        } while (bezierCurveScript.GetCrossNetPosition().y <= (1 + ballRadius) + touchNetoffset && touchNetHeightOffset < 5);
                    }
                    else
                    {
                        bezierCurveScript.Initiate(curvePoints.Length, curvePoints);
                    }

                    // Captured once per shot; CheckCrossUnderNet and GetCanBallCrossNet read it
                    // until the next curve shot.
                    crossNetPosition = bezierCurveScript.GetCrossNetPosition();

                    currentCurveRatio = 0f;

                    if (!hasCustomBallMovementSpeed)
                    {
                        currentCurveIncrement = GetCurveRatioIncrement(ballMovementType);
                    }
                    else
                    {
                        currentCurveIncrement = curveRatioIncrement;
                    }

                    if (crossNetPosition.y < targetNet.GetNetHeight() + ballRadius)
                    {
                        canBallCrossNet = false;
                    }
                    else
                    {
                        canBallCrossNet = true;
                    }

                    // For Clear this is the target shifted by the final height offset, not the
                    // position the caller passed.
                    this.targetPosition = curvePoints[curvePoints.Length - 1];
                }
                break;

            case MovementType.Smash:
                {
                    this.targetPosition = targetPosition;
                    // Smash needs no curve; currentCurveRatio and currentCurveIncrement keep their
                    // previous values.
                    linearBallMovementDirection = targetPosition - thisTransform.position;

                    linearBallMovementDirection.Normalize();
                }
                break;

            case MovementType.Bounce:
                {
                    curvePoints = GetCurvePoints(ballMovementType, targetPosition);
                    bezierCurveScript.Initiate(curvePoints.Length, curvePoints);

                    currentCurveRatio = 0f;
                    if (!hasCustomBallMovementSpeed)
                    {
                        // A fixed increment of 2 makes a bounce last 1 / (2 × ballMovementSpeed ×
                        // moveSpeedRate) seconds, about 0.32 s at 1 and 1.55.
                        currentCurveIncrement = 2f;
                    }
                    else
                    {
                        currentCurveIncrement = curveRatioIncrement;
                    }
                }
                break;
        }

        CurrentMovementType = ballMovementType;
        // Applied after the switch; a Bounce started from OnTouchingGround passes no speed, so
        // this resets to 1.
        this.ballMovementSpeed = ballMovementSpeed;
    }

    public void StopBallMovement()
    {
        CurrentMovementType = MovementType.None;
    }

    /// <summary>
    /// The last curve point is used as the target, so the array must not be empty; an increment of
    /// 0 falls back to the per-type default.
    /// </summary>
    public void TestBallMovement(MovementType ballMovementType, Vector3[] curvePoints, float curveRatioIncrement)
    {
        StartBallMovement(ballMovementType, curvePoints[curvePoints.Length - 1], curvePoints, curveRatioIncrement);
    }

    /// <summary>
    /// Converts a span of curve ratio into seconds using oriMoveSpeedRate. With increment 0.4, rate
    /// 1.55 and speed 1, one ratio takes about 1.613 s, so 0.2 to 0.5 takes about 0.48 s.
    /// </summary>
    public float CalculateTimeToReach(float fromTimeRatio, float toTimeRatio)
    {
        float timeToReach = 0f;

        float timePerRatio = 1f / (currentCurveIncrement * oriMoveSpeedRate * ballMovementSpeed);

        timeToReach = (toTimeRatio - fromTimeRatio) * timePerRatio;

        return timeToReach;
    }

    /// <summary>
    /// Calculate the front vector is to target
    /// </summary>
    private void RotateTowards(Vector3 targetDirection)
    {
        float speed = rotateSpeed * ballMovementSpeed * Time.deltaTime * moveSpeedRate;
        // Turns forward by at most 1 radian per call toward the direction while keeping its unit
        // length, then faces it.
        Vector3 targetForward = Vector3.RotateTowards(thisTransform.forward, targetDirection, 1f, 0f);
        thisTransform.rotation = Quaternion.LookRotation(targetForward);
    }

    /// <summary>
    /// Resets the shot state, then sets the pitch to 17 degrees and the height to 0.033 while
    /// keeping x, z and the other angles.
    /// </summary>
    public void LieOnGround()
    {
        Reset();

        Vector3 ballEulerAngles = thisTransform.eulerAngles;
        ballEulerAngles.x = 17f;
        thisTransform.eulerAngles = Vector3.Lerp(thisTransform.eulerAngles, ballEulerAngles, 1f);

        Vector3 currentPosition = thisTransform.position;
        currentPosition.y = 0.033f;
        thisTransform.position = currentPosition;

        CurrentMovementType = MovementType.None;
    }



    /// <summary>
    /// Builds control points from the current position toward the target. targetDistance_Neg is the
    /// full horizontal offset. heightOffset moves the middle points back from the target along that
    /// direction (heightOffset_Neg) and up (heightOffSet_Pos), so StartBallMovement's loop can lift
    /// the curve over the net.
    /// </summary>
    private Vector3[] GetCurvePoints(MovementType ballMovementType, Vector3 targetPosition, float heightOffset = 0f)
    {
        Vector3[] curvePoints = new Vector3[] { };

        Vector3 currentPosition = thisTransform.position;

        Vector3 targetDirection = targetPosition - currentPosition;
        float targetDistance = MyMath.Distance2D(
            targetPosition.x, targetPosition.z, 
            currentPosition.x, currentPosition.z);
        float targetHeightDiff = Mathf.Abs(targetPosition.y - currentPosition.y);

        targetDirection.y = 0;
        targetDirection.Normalize();

        float upYOffset;
        Vector3 targetDistance_Neg = targetDirection * targetDistance;
        Vector3 heightOffset_Neg = targetDirection * heightOffset;
        Vector3 heightOffSet_Pos = Vector3.up * heightOffset;
        
        Vector3 secondWeight;

        // netMaxY is the net's y plus half its collider bounds height. ballpositionDifference is
        // 0.1 when the ball is above that, otherwise the gap up to it; DropShot and Net use it to
        // set their arc height.
        var netMaxY = targetNet.collider.bounds.extents.y + targetNet.transform.position.y;
        // Differences between the absolute z of the target or the ball and the net's z; they scale
        // the DropShot and Net arcs.
        var zpositiondifference = Mathf.Abs(targetPosition.z) - targetNet.transform.position.z;
        var ztotalpositiondifference = Mathf.Abs(transform.position.z) - targetNet.transform.position.z; // checking how far the ball has traveled from net to place
        var ballpositionDifference = (thisTransform.position.y > netMaxY) ? 0.1f : (netMaxY - thisTransform.position.y);
        secondWeight = Vector3.up;

        switch (ballMovementType)
        {
            case MovementType.Test_Curve:

                curveList = new List<Vector3>();
                // The vertical weight equals the horizontal distance, so arc height grows with
                // shot length; at distance 10 a 0.62 factor lifts a point 6.2 units.
                secondWeight = Vector3.up * targetDistance;

                // start high, go low a bit, follow distance travelled
                curveList.Add(thisTransform.position);
                curveList.Add(thisTransform.position + targetDistance_Neg * 0.50f - heightOffset_Neg + secondWeight * 0.62f + heightOffSet_Pos * 0.1f);

                curveList.Add(thisTransform.position + targetDistance_Neg * 0.81f - heightOffset_Neg + secondWeight * 0.62f + heightOffSet_Pos * 0.8f);
                curveList.Add(thisTransform.position + targetDistance_Neg * 0.82f - heightOffset_Neg + secondWeight * 0.62f + heightOffSet_Pos * 0.8f);
                curveList.Add(thisTransform.position + targetDistance_Neg * 0.84f - heightOffset_Neg + secondWeight * 0.64f + heightOffSet_Pos * 0.8f);
                curveList.Add(thisTransform.position + targetDistance_Neg * 0.85f - heightOffset_Neg + secondWeight * 0.64f + heightOffSet_Pos * 0.8f);

                curveList.Add(thisTransform.position + targetDistance_Neg * 0.87f - heightOffset_Neg + secondWeight * 0.63f + heightOffSet_Pos * 0.8f);
                curveList.Add(thisTransform.position + targetDistance_Neg * 0.88f - heightOffset_Neg + secondWeight * 0.63f + heightOffSet_Pos * 0.8f);

                curveList.Add(thisTransform.position + targetDistance_Neg * 0.98f - heightOffset_Neg + secondWeight * 0.18f + heightOffSet_Pos * 0.8f);
                curveList.Add(thisTransform.position + targetDistance_Neg * 0.99f - heightOffset_Neg + secondWeight * 0.09f + heightOffSet_Pos * 0.8f);

                upYOffset = 0f;
                // Appends points at the full distance, each 0.09 × distance lower than the last,
                // until one is at or below the target height or the list holds 20 points. A point
                // that overshoots below the target is then removed before the target is appended.
                do
                {
                    curveList.Add(thisTransform.position + targetDistance_Neg * 1 - heightOffset_Neg + secondWeight * upYOffset + heightOffSet_Pos * 0.8f);
                    upYOffset -= 0.09f;
                } while (curveList[curveList.Count - 1].y > targetPosition.y && curveList.Count < 20);

                if (curveList[curveList.Count - 1].y < targetPosition.y)
                {
                    curveList.RemoveAt(curveList.Count - 1);
                }

                Vector3 temptarget = new Vector3(targetPosition.x, targetPosition.y, targetPosition.z);
                curveList.Add(temptarget);

                curvePoints = curveList.ToArray();

                curveList.Clear();

                this.targetPosition = targetPosition;
                break;

            case MovementType.Clear:
                {
                    // Unlike the other types, Clear also shifts its end point back by the height
                    // offset, so a raised curve lands short of the requested target.
                    targetPosition -= targetDirection * heightOffset;

                    curveList = new List<Vector3>();
                    secondWeight = Vector3.up * targetDistance;

                    // start high, go low a bit, follow distance travelled
                    curveList.Add(thisTransform.position);

                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.50f - heightOffset_Neg + secondWeight * 0.22f + heightOffSet_Pos * 0.1f);

                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.81f - heightOffset_Neg + secondWeight * 0.22f + heightOffSet_Pos * 0.8f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.82f - heightOffset_Neg + secondWeight * 0.22f + heightOffSet_Pos * 0.8f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.84f - heightOffset_Neg + secondWeight * 0.24f + heightOffSet_Pos * 0.8f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.85f - heightOffset_Neg + secondWeight * 0.24f + heightOffSet_Pos * 0.8f);

                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.87f - heightOffset_Neg + secondWeight * 0.23f + heightOffSet_Pos * 0.8f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.88f - heightOffset_Neg + secondWeight * 0.23f + heightOffSet_Pos * 0.8f);

                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.98f - heightOffset_Neg + secondWeight * 0.18f + heightOffSet_Pos * 0.8f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.99f - heightOffset_Neg + secondWeight * 0.09f + heightOffSet_Pos * 0.8f);

                    upYOffset = 0f;
                    do
                    {
                        curveList.Add(thisTransform.position + targetDistance_Neg * 1 - heightOffset_Neg + secondWeight * upYOffset + heightOffSet_Pos * 0.8f);
                        upYOffset -= 0.09f;
                    } while (curveList[curveList.Count - 1].y > targetPosition.y && curveList.Count < 20);

                    if (curveList[curveList.Count - 1].y < targetPosition.y)
                    {
                        curveList.RemoveAt(curveList.Count - 1);
                    }

                    curveList.Add(targetPosition);

                    curvePoints = curveList.ToArray();

                    curveList.Clear();

                    this.targetPosition = targetPosition;
                }
                break;

            case MovementType.UnderarmClear:
                {
                    curveList = new List<Vector3>();
                    secondWeight = Vector3.up * targetDistance;

                    // start high, go low a bit, follow distance travelled
                    curveList.Add(thisTransform.position);
                    // UnderarmClear adds only a tenth of the height offset and never shifts points
                    // backward.
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.61f + secondWeight * 0.31f + heightOffSet_Pos * 0.1f);

                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.66f + secondWeight * 0.31f + heightOffSet_Pos * 0.1f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.71f + secondWeight * 0.31f + heightOffSet_Pos * 0.1f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.76f + secondWeight * 0.32f + heightOffSet_Pos * 0.1f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.81f + secondWeight * 0.33f + heightOffSet_Pos * 0.1f);

                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.98f + secondWeight * 0.2f + heightOffSet_Pos * 0.1f);
                    curveList.Add(thisTransform.position + targetDistance_Neg * 0.99f + secondWeight * 0.1f + heightOffSet_Pos * 0.1f);

                    upYOffset = 0f;
                    do
                    {
                        curveList.Add(thisTransform.position + targetDistance_Neg * 1 + secondWeight * upYOffset + heightOffSet_Pos * 0.1f);
                        upYOffset -= 0.1f;
                    } while (curveList[curveList.Count - 1].y > targetPosition.y && curveList.Count < 20);

                    if (curveList[curveList.Count - 1].y < targetPosition.y)
                    {
                        curveList.RemoveAt(curveList.Count - 1);
                    }

                    curveList.Add(targetPosition);

                    curvePoints = curveList.ToArray();

                    curveList.Clear();

                    this.targetPosition = targetPosition;
                }
                break;

            case MovementType.DropShot:
                {
                    secondWeight = Vector3.up;

                    curvePoints = new Vector3[5];
                    curvePoints[0] = thisTransform.position;
                    // The first control point is taken from MyMath.GetLinearPositionAtZ at z 0
                    // along the flattened direction, raised by the net-gap term times 0.15 of the
                    // ball's z distance from the net; heightOffset is not used.
                    curvePoints[1] = MyMath.GetLinearPositionAtZ(thisTransform.position, targetDirection, 0f) + secondWeight * ((ballpositionDifference + zpositiondifference) * (ztotalpositiondifference * .15f));
                    curvePoints[2] = thisTransform.position + targetDistance_Neg * 0.96f + secondWeight * 0.6f - Vector3.up * targetHeightDiff * 0.7f;
                    curvePoints[3] = thisTransform.position + targetDistance_Neg * 0.99f + secondWeight * 0.3f - Vector3.up * targetHeightDiff * 0.9f;
                    curvePoints[4] = targetPosition;

                    this.targetPosition = targetPosition;
                }
                break;

            case MovementType.Drive:
                {
                    secondWeight = Vector3.up;
                    // Scales the lift of the first control point by the summed absolute z of the
                    // ball and the target; for z values of 8 and 6 the factor is 1. With
                    // heightOffset 0 that point gets no lift.
                    float weightY = (Mathf.Abs(targetPosition.z) + Mathf.Abs(thisTransform.position.z)) / 14f;
                    curvePoints = new Vector3[5];
                    curvePoints[0] = thisTransform.position;
                    curvePoints[1] = thisTransform.position + targetDistance_Neg * 0.52f + heightOffSet_Pos * 1.5f * weightY;
                    curvePoints[2] = thisTransform.position + targetDistance_Neg * 0.86f + secondWeight * 1.7f - Vector3.up * targetHeightDiff;
                    curvePoints[3] = thisTransform.position + targetDistance_Neg * 0.99f + secondWeight * 0.7f - Vector3.up * targetHeightDiff;
                    curvePoints[4] = targetPosition;

                    this.targetPosition = targetPosition;
                }
                break;

            case MovementType.Net:
                {
                    secondWeight = Vector3.up;

                    curvePoints = new Vector3[5];
                    curvePoints[0] = thisTransform.position;
                    // The first control point rises 1.5 × (net gap + target z distance from the
                    // net) at half the distance; heightOffset does not enter these points.
                    curvePoints[1] = thisTransform.position + (targetDistance_Neg * 0.5f) + secondWeight * ((ballpositionDifference + zpositiondifference) * 1.5f);
                    curvePoints[2] = thisTransform.position + (targetDistance_Neg * 0.92f) + secondWeight * (ballpositionDifference);
                    curvePoints[3] = thisTransform.position + (targetDistance_Neg * 0.97f) + secondWeight * (ballpositionDifference * 0.3f);
                    curvePoints[4] = targetPosition;

                    this.targetPosition = targetPosition;
                }
                break;

            case MovementType.BackSmash:
                {
                    curvePoints = new Vector3[4];

                    secondWeight = Vector3.up;

                    curvePoints[0] = thisTransform.position;

                    // Control points sit below the start by 1.3 and 1.6 times the mean of the
                    // start and target heights; from 3 to 0 the mean is 1.5, giving heights 1.05
                    // and 0.6.
                    float curveHeight = (thisTransform.position.y + targetPosition.y) / 2f;

                    curvePoints[1] = thisTransform.position + targetDistance_Neg * 0.79f + secondWeight * curveHeight * -1.3f - Vector3.up * targetHeightDiff * 0f;
                    curvePoints[2] = thisTransform.position + targetDistance_Neg * 0.89f + secondWeight * curveHeight * -1.6f - Vector3.up * targetHeightDiff * 0f;
                    curvePoints[3] = targetPosition;

                    this.targetPosition = targetPosition;
                }
                break;

            case MovementType.Bounce:
                {
                    curvePoints = new Vector3[3];
                    curvePoints[0] = thisTransform.position;
                    // A single midpoint 0.2 above the start height gives the small hop after
                    // landing.
                    curvePoints[1] = thisTransform.position + targetDistance_Neg * 0.5f + Vector3.up * 0.2f;
                    curvePoints[2] = targetPosition;
                }
                break;

            case MovementType.Flat:
                {
                    secondWeight = Vector3.up;

                    curvePoints = new Vector3[5];

                    curvePoints[0] = thisTransform.position;
                    // The first control point stays at the start height until 87% of the distance,
                    // which keeps the shot low and flat.
                    curvePoints[1] = thisTransform.position + targetDistance_Neg * 0.87f + heightOffSet_Pos * 0.1f;
                    curvePoints[2] = thisTransform.position + targetDistance_Neg * 0.97f + secondWeight * 1.7f - Vector3.up * targetHeightDiff;
                    curvePoints[3] = thisTransform.position + targetDistance_Neg * 0.99f + secondWeight * 0.7f - Vector3.up * targetHeightDiff;
                    curvePoints[4] = targetPosition;

                    this.targetPosition = targetPosition;
                }
                break;

            case MovementType.Cinematics:
                {
                    //Cinematics just has a fixed direction.  
                    secondWeight = Vector3.up;

                    float weightY = (Mathf.Abs(targetPosition.z) + Mathf.Abs(thisTransform.position.z)) / 14f;
                    curvePoints = new Vector3[5];
                    curvePoints[0] = thisTransform.position;
                    curvePoints[1] = thisTransform.position + targetDistance_Neg * 0.52f + heightOffSet_Pos * 1.5f * weightY;
                    curvePoints[2] = thisTransform.position + targetDistance_Neg * 0.86f + secondWeight * 1.7f;
                    curvePoints[3] = thisTransform.position + targetDistance_Neg * 0.99f + secondWeight * 0.7f;
                    curvePoints[4] = targetPosition;

                    this.targetPosition = targetPosition;
                }
                break;
        }

        return curvePoints;
    }

    /// <summary>
    /// Fraction of the curve covered per second before the speed factors are applied. Smash and any
    /// unlisted type get 0, and BackSmash is scaled by smashMultiplier.
    /// </summary>
    private float GetCurveRatioIncrement(MovementType ballMovementType)
    {
        float ratio = 0f;

        switch (ballMovementType)
        {
            case MovementType.Test_Curve:
                ratio = 0.35f;
                break;

            case MovementType.Clear:
            case MovementType.UnderarmClear:
                ratio = 0.3f;
                break;

            case MovementType.DropShot:
                ratio = 0.4f;
                break;

            case MovementType.Drive:
                ratio = 0.4f;
                break;

            case MovementType.Net:
                ratio = 0.5f;
                break;

            case MovementType.BackSmash:
                ratio = 0.95f * smashMultiplier;
                break;

            case MovementType.Flat:
                ratio = 0.6f;
                break;

            case MovementType.Bounce:
                ratio = 2f;
                break;

            case MovementType.Cinematics:
                ratio = 0.4f;
                break;

            default:
                ratio = 0f;
                break;
        }

        return ratio;
    }

    /// <summary>
    /// Switches to falling without clearing the shot flags or raising a callback, unlike
    /// OnHittingNet.
    /// </summary>
    public void OnHittingObstacle()
    {
        CurrentMovementType = MovementType.FreeFall;
    }

    /// <summary>
    /// Handles a shot landing: curve and smash shots start a Bounce 0.1 × ballMovementSpeed past
    /// the target along the ball's forward, at ground height. A Bounce does nothing here, and other
    /// types lie down. Trail, flags and callback are handled afterward in every case.
    /// </summary>
    public void OnTouchingGround()
    {
        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Smash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:
                {
                    Vector3 targetPosition = this.targetPosition + 
                                             thisTransform.TransformDirection(Vector3.forward) * ballMovementSpeed * 0.1f;
                    targetPosition.y = 0f;

                    StartBallMovement(MovementType.Bounce, targetPosition);
                }
                break;

            case MovementType.Bounce:
                break;

            default:
                LieOnGround();
                break;
        }
        OnTrailDisable();
        AlreadyHitBall = false;
        HasReachApex = false;

        if (OnBallTouchedGround != null)
            OnBallTouchedGround();
    }



    /// <summary>
    /// Stops any pending DelayTrail first, so repeated calls restart the delay instead of stacking
    /// coroutines.
    /// </summary>
    public void OnTrailEnable(float _sec)
    {
        StopCoroutine("DelayTrail");
        StartCoroutine("DelayTrail", _sec);
    }

    public void OnTrailDisable()
    {
        thisTrailRenderer.DisableTrail();
    }

    public IEnumerator DelayTrail(float _sec)
    {
        yield return new WaitForSeconds(_sec);
        thisTrailRenderer.EnableTrail();
    }

    /// <summary>
    /// Marks the net hit and drops the ball into FreeFall; CheckNetCollision has already moved the
    /// ball to the contact point.
    /// </summary>
    public void OnHittingNet()
    {
        CurrentMovementType = MovementType.FreeFall;
        AlreadyHitBall = false;
        HasReachApex = false;
        hasHitNet = true;

        if (OnBallHitNet != null)
            OnBallHitNet();
    }


    /// <summary>
    /// Fires when the ball is within 0.5 units of this shot's crossing point and that point lies
    /// below the net y minus half its bounds height. It runs for every moving type except FreeFall.
    /// </summary>
    public void CheckCrossUnderNet()
    {
        if (Vector3.Distance(transform.position, crossNetPosition) <= 0.5f)
        {
            //Check whether ball pass is right or not. If it's wrong, fault.
            var genericNetHeight =
                targetNet.transform.position.y - targetNet.collider.bounds.extents.y;
            if(crossNetPosition.y<genericNetHeight)
            {
                AlreadyHitBall = false;
                HasReachApex = false;

                if (OnBallCrossUnderNet != null)
                    OnBallCrossUnderNet();
            }
        }
    }


    /// <summary>
    /// Casts from the previous to the current position on layer 8 only, so fast motion cannot skip
    /// the net within a frame; hits count only on targetNet's own object.
    /// </summary>
    private void CheckNetCollision()
    {
        Vector3 currentPosition = thisTransform.position;
        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Smash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:

                RaycastHit hitInfo;
                int mask = 1 << 8;
                if (Physics.Linecast(lastPosition, currentPosition, out hitInfo, mask))
                {
                    if (hitInfo.collider.gameObject == targetNet.gameObject)
                    {
                        thisTransform.position = hitInfo.point;
                        OnHittingNet();
                        targetNet.RunHitNetAnimation(hitInfo.point);
                    }
                }
                break;

            default:
                break;
        }

    }


    /// <summary>
    /// Predicts the position after futureTime seconds using oriMoveSpeedRate. Smash predictions
    /// below ground are replaced by the point where the line reaches y 0; other types return the
    /// current position.
    /// </summary>
    public Vector3 GetPositionInFuture(float futureTime)
    {
        Vector3 futurePosition;

        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:
                {
                    float futureCurveRatio = GetCurveRatioInFuture(futureTime);
                    futurePosition = bezierCurveScript.GetPosition(futureCurveRatio);
                }
                break;

            case MovementType.Smash:
                {
                    futurePosition = thisTransform.position +
                                     linearBallMovementDirection * futureTime * (baseSmashSpeed + ballMovementSpeed * baseSmashMultiplier) * oriMoveSpeedRate;

                    if (futurePosition.y < 0)
                        futurePosition = MyMath.GetLinearPositionAtY(thisTransform.position, linearBallMovementDirection, 0);
                }
                break;

            default:
                futurePosition = thisTransform.position;
                break;
        }

        return futurePosition;
    }

    public Vector3 GetPositionInFutureNearY(float targetY)
    {
        Vector3 futurePosition;

        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:
                // The search starts at the net crossing ratio rather than the current ratio, so it
                // finds a point on the far side of the net.
                futurePosition = bezierCurveScript.GetPositionNearY(bezierCurveScript.GetCrossNetTimeRatio(), targetY);
                break;

            case MovementType.Smash:
                // Smash ignores targetY and always gives the point where its line reaches y 0.
                futurePosition = MyMath.GetLinearPositionAtY(thisTransform.position, linearBallMovementDirection, 0);
                break;

            default:
                futurePosition = thisTransform.position;
                break;
        }

        return futurePosition;
    }

    /// <summary>
    /// Adds futureTime × rate × increment × speed to the current ratio; the result is not clamped
    /// and can pass 1.
    /// </summary>
    public float GetCurveRatioInFuture(float futureTime)
    {
        float timePerRatio = 1f / (oriMoveSpeedRate * currentCurveIncrement * ballMovementSpeed);
        float curveRatioInFuture = currentCurveRatio + futureTime / timePerRatio;

        return curveRatioInFuture;
    }

    /// <summary>
    /// For curve shots, true once the current ratio is past BezierCurve's apex ratio; Smash always
    /// counts as past the apex.
    /// </summary>
    public bool GetHasReachedApex()
    {
        bool hasReachApex;

        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:

                if (bezierCurveScript.GetApexTimeRatio() < currentCurveRatio)
                {
                    hasReachApex = true;
                }
                else
                {
                    hasReachApex = false;
                }

                break;

            case MovementType.Smash:
                hasReachApex = true;
                break;

            default:
                hasReachApex = false;
                break;
        }

        return hasReachApex;
    }

    /// <summary>
    /// Returns the curve's apex for curve shots, the current position for Smash, and the zero
    /// vector otherwise.
    /// </summary>
    public Vector3 GetApexPosition()
    {
        Vector3 postion;

        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:

                postion = bezierCurveScript.GetPosition(bezierCurveScript.GetApexTimeRatio());

                break;

            case MovementType.Smash:
                postion = thisTransform.position;
                break;

            default:
                postion = Vector3.zero;
                break;
        }

        return postion;
    }

    public float GetApexRatio()
    {
        return bezierCurveScript.GetApexTimeRatio();
    }

    /// <summary>
    /// Calculate position on target height YAxis according to ball movement type
    /// </summary>
    public FutureData GetBallFutureDataNearY(float targetY)
    {
        FutureData result = new FutureData();

        switch (CurrentMovementType)
        {
            case MovementType.Clear:
            case MovementType.UnderarmClear:
            case MovementType.Drive:
            case MovementType.DropShot:
            case MovementType.Net:
            case MovementType.BackSmash:
            case MovementType.Flat:
            case MovementType.Cinematics:
            case MovementType.Test_Curve:

                float curveRatio = bezierCurveScript.GetCurveRatioNearY(currentCurveRatio, targetY);
                result.position = bezierCurveScript.GetPosition(curveRatio);
                result.timeToReach = CalculateTimeToReach(currentCurveRatio, curveRatio);
                break;

            case MovementType.Smash:

                result.position = MyMath.GetLinearPositionAtY(thisTransform.position, linearBallMovementDirection, targetY);
                result.timeToReach = Vector3.Distance(thisTransform.position, result.position) /
                                     ((baseSmashSpeed + ballMovementSpeed * baseSmashMultiplier) * oriMoveSpeedRate);

                break;

            default:
                break;
        }

        return result;
    }

    public float GetCurveRatioNearY(float targetY)
    {
        return bezierCurveScript.GetCurveRatioNearY(currentCurveRatio, targetY);
    }

    public float GetCurrentCurveRatio()
    {
        return currentCurveRatio;
    }

    public float GetCurrentCurveIncrement()
    {
        return currentCurveIncrement;
    }    



    /// <summary>
    /// Changes the live rate only; predictions keep using oriMoveSpeedRate until ResetMoveSpeed
    /// restores it.
    /// </summary>
    public float MoveSpeed
    {
        set { moveSpeedRate = value; }
        get { return moveSpeedRate; }
    }

    public void ResetMoveSpeed()
    {
        moveSpeedRate = oriMoveSpeedRate;
    }


    /// <summary>
    /// Random.Range with integers returns 0 to 99, so a multiplier of 1.2 gives a value from 120 to
    /// 219.
    /// </summary>
    public float GetSmashSpeed()
    {
        return (smashMultiplier * 100.0f) + UnityEngine.Random.Range(0, 100);
    }


    /// <summary>
    /// Also scales the BackSmash curve increment, so raising it shortens that shot's flight.
    /// </summary>
    public float SmashMutiplier
    {
        set { smashMultiplier = value; }
        get { return smashMultiplier; }
    }

    public float NetShotMultiplier
    {
        set { netShotHeightMultiplier = value; }
        get { return netShotHeightMultiplier; }
    }

    /// <summary>
    /// Raises the cross-net height that StartBallMovement's generated curves must exceed.
    /// </summary>
    public float TouchNetOffset
    {
        set { touchNetoffset = value; }
        get { return touchNetoffset; }
    }

    public bool StopRotate
    {
        get { return stopRotate; }
        set { stopRotate = value; }
    }

    public bool EnableNetCollision
    {
        set { enableNetCollision = value; }
        get { return enableNetCollision; }
    }

    public bool AlreadyHitBall
    {
        get { return isAlreadyHitBall; }
        set { isAlreadyHitBall = value; }
    }

    public bool HasReachApex
    {
        get { return hasReachApex; }
        set { hasReachApex = value; }
    }

    public MovementType GetCurrentMovementType()
    {
        return CurrentMovementType;
    }

    public Vector3 GetCurrentPosition()
    {
        return transform.position;
    }

    public Vector3 GetTargetPosition()
    {
        return targetPosition;
    }

    public bool GetHasHitNet()
    {
        return hasHitNet;
    }

    public bool GetCanBallCrossNet()
    {
        return canBallCrossNet;
    }

    public int GetPositionSign()
    {
        return positionSign;
    }

    /// <summary>
    /// Set ball speed by saved setting datas.
    /// </summary>
    private void SetBallSpeedBySetting()
    {
        if(!SettingController.IsBlockedSetting(SETTING_TYPE.BALL_SPEED))
        {
            int settingValue = SettingManager.Instance.GetSettingValue(SETTING_TYPE.BALL_SPEED);
            switch(settingValue)
            {
                case 0:
                    moveSpeedRate = slowSpeedRate;
                    break;

                case 1:
                default:
                    moveSpeedRate = normalSpeedRate;
                    break;

                case 2:
                    moveSpeedRate = fastSpeedRate;
                    break;
            }
        }
    }
}
