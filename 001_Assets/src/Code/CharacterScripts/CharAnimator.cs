using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake sets the static instance, so when several characters exist the last one to wake is the one
/// CharAnimator.instance returns; code that drives a particular character needs its own reference.
/// </summary>
public class CharAnimator : MonoBehaviour {
    
    /// <summary>
    /// Holds the clip names as constants. The selection code below spells the same names as string
    /// literals, and animAdjust looks clip data up by these strings, so a renamed clip must change
    /// in every place it is written.
    /// </summary>
    public struct Clips {
        public const string net_smash_forehand_fl45_n = "net_smash_forehand_fl45_n";
        public const string net_smash_forehand_fl45_1s = "net_smash_forehand_fl45_1s";
        public const string net_smash_forehand_fl45_2s = "net_smash_forehand_fl45_2s";
        public const string net_smash_forehand_front_n = "net_smash_forehand_front_n";
        public const string net_smash_forehand_front_1s = "net_smash_forehand_front_1s";
        public const string net_smash_forehand_front_2s = "net_smash_forehand_front_2s";
        public const string net_smash_forehand_fr45_n = "net_smash_forehand_fr45_n";
        public const string net_smash_forehand_fr45_1s = "net_smash_forehand_fr45_1s";
        public const string net_smash_forehand_fr45_2s = "net_smash_forehand_fr45_2s";
        public const string bendsave_left45_highhit_n_n = "bendsave_left45_highhit_n_n";
        public const string bendsave_left45_highhit_n_1s = "bendsave_left45_highhit_n_1s";
        public const string bendsave_left45_highhit_n_2s = "bendsave_left45_highhit_n_2s";
        public const string bendsave_left45_midhit_high_n = "bendsave_left45_midhit_high_n";
        public const string bendsave_left45_midhit_high_1s = "bendsave_left45_midhit_high_1s";
        public const string bendsave_left45_midhit_high_2s = "bendsave_left45_midhit_high_2s";
        public const string bendsave_left45_midhit_n_n = "bendsave_left45_midhit_n_n";
        public const string bendsave_left45_midhit_n_1s = "bendsave_left45_midhit_n_1s";
        public const string bendsave_left45_midhit_n_2s = "bendsave_left45_midhit_n_2s";
        public const string bendsave_left45_lowhit_h_n = "bendsave_left45_lowhit_h_n";
        public const string bendsave_left45_lowhit_h_1s = "bendsave_left45_lowhit_h_1s";
        public const string bendsave_left45_lowhit_h_2s = "bendsave_left45_lowhit_h_2s";
        public const string bendsave_left45_lowhit_n_n = "bendsave_left45_lowhit_n_n";
        public const string bendsave_left45_lowhit_n_1s = "bendsave_left45_lowhit_n_1s";
        public const string bendsave_left45_lowhit_n_2s = "bendsave_left45_lowhit_n_2s";
        public const string bendsave_front_highhit_n_n = "bendsave_front_highhit_n_n";
        /// <summary>
        /// These two end in _1 and _2 rather than _1s and _2s, and the selection code uses the same
        /// spelling.
        /// </summary>
        public const string bendsave_front_highhit_n_1 = "bendsave_front_highhit_n_1";
        public const string bendsave_front_highhit_n_2 = "bendsave_front_highhit_n_2";
        public const string bendsave_front_midhit_high_n = "bendsave_front_midhit_high_n";
        public const string bendsave_front_midhit_high_1s = "bendsave_front_midhit_high_1s";
        public const string bendsave_front_midhit_high_2s = "bendsave_front_midhit_high_2s";
        public const string bendsave_front_midhit_n_n = "bendsave_front_midhit_n_n";
        public const string bendsave_front_midhit_n_1s = "bendsave_front_midhit_n_1s";
        public const string bendsave_front_midhit_n_2s = "bendsave_front_midhit_n_2s";
        public const string bendsave_front_lowhit_high_n = "bendsave_front_lowhit_high_n";
        public const string bendsave_front_lowhit_high_1s = "bendsave_front_lowhit_high_1s";
        public const string bendsave_front_lowhit_high_2s = "bendsave_front_lowhit_high_2s";
        public const string bendsave_front_lowhit_n_n = "bendsave_front_lowhit_n_n";
        public const string bendsave_front_lowhit_n_1s = "bendsave_front_lowhit_n_1s";
        public const string bendsave_front_lowhit_n_2s = "bendsave_front_lowhit_n_2s";
        public const string bendsave_right45_highhit_n_n = "bendsave_right45_highhit_n_n";
        public const string bendsave_right45_highhit_n_1s = "bendsave_right45_highhit_n_1s";
        public const string bendsave_right45_highhit_n_2s = "bendsave_right45_highhit_n_2s";
        public const string bendsave_right45_midhit_high_n = "bendsave_right45_midhit_high_n";
        public const string bendsave_right45_midhit_h_1s = "bendsave_right45_midhit_h_1s";
        public const string bendsave_right45_midhit_h_2s = "bendsave_right45_midhit_h_2s";
        public const string bendsave_right45_midhit_n_n = "bendsave_right45_midhit_n_n";
        public const string bendsave_right45_midhit_n_1s = "bendsave_right45_midhit_n_1s";
        public const string bendsave_right45_midhit_n_2s = "bendsave_right45_midhit_n_2s";
        public const string bendsave_right45_lowhit_high_n = "bendsave_right45_lowhit_high_n";
        public const string bendsave_right45_lowhit_high_1s = "bendsave_right45_lowhit_high_1s";
        public const string bendsave_right45_lowhit_high_2s = "bendsave_right45_lowhit_high_2s";
        public const string bendsave_right45_lowhit_n_n = "bendsave_right45_lowhit_n_n";
        public const string bendsave_right45_lowhit_n_1s = "bendsave_right45_lowhit_n_1s";
        public const string bendsave_right45_lowhit_n_2s = "bendsave_right45_lowhit_n_2s";
        public const string counter_front_midhit02_high = "counter_front_midhit02_high";
        public const string counter_front_midhit02_normal = "counter_front_midhit02_normal";
        public const string backhand_left_highshot_1step = "backhand_left_highshot_1step";
        public const string backhand_left_midshot_1step = "backhand_left_midshot_1step";
        public const string backhand_left_lowshot_1step = "backhand_left_lowshot_1step";
        public const string backhand_left_highshot_2step = "backhand_left_highshot_2step";
        public const string backhand_left_midshot_2step = "backhand_left_midshot_2step";
        public const string backhand_left_lowshot_2step = "backhand_left_lowshot_2step";
        public const string side_left_highhit_n = "side_left_highhit_n";
        public const string side_left_midhit_n = "side_left_midhit_n";
        public const string side_left_lowhit_n = "side_left_lowhit_n";
        public const string backhand_bl45_highshot_1step = "backhand_bl45_highshot_1step";
        public const string backhand_bl45_midshot_1step = "backhand_bl45_midshot_1step";
        public const string backhand_bl45_lowshot_1step = "backhand_bl45_lowshot_1step";
        public const string side_right_highhit_normal = "side_right_highhit_normal";
        public const string side_right_highhit_n_1s = "side_right_highhit_n_1s";
        public const string side_right_highhit_n_2s = "side_right_highhit_n_2s";
        public const string side_right_lowhit_n = "side_right_lowhit_n";
        public const string side_right_lowhit_1s_n = "side_right_lowhit_1s_n";
        public const string side_right_lowhit_2s_n = "side_right_lowhit_2s_n";
        public const string side_right_midhit_n = "side_right_midhit_n";
        public const string side_right_midhit_n_1s = "side_right_midhit_n_1s";
        public const string side_right_midhit_n_2s = "side_right_midhit_n_2s";
        public const string side_backright45_highhit_n_n = "side_backright45_highhit_n_n";
        public const string side_backright45_highhit_n_1s = "side_backright45_highhit_n_1s";
        public const string side_backright45_highhit_n_2s = "side_backright45_highhit_n_2s";
        public const string side_backright45_midhit_n_n = "side_backright45_midhit_n_n";
        public const string side_backright45_midhit_n_1s = "side_backright45_midhit_n_1s";
        public const string side_backright45_midhit_n_2s = "side_backright45_midhit_n_2s";
        public const string side_backright45_lowhit_n_n = "side_backright45_lowhit_n_n";
        public const string side_backright45_lowhit_n_1s = "side_backright45_lowhit_n_1s";
        public const string side_backright45_lowhit_n_2s = "side_backright45_lowhit_n_2s";
        public const string overhead_left90_clear_leftleg = "overhead_left90_clear_leftleg";
        public const string overhead_left90_clear_1s = "overhead_left90_clear_1s";
        public const string overhead_left90_clear_2s = "overhead_left90_clear_2s";
        public const string overhead_backleft45_clear = "overhead_backleft45_clear";
        public const string overhead_backleft45_clear_1s = "overhead_backleft45_clear_1s";
        public const string overhead_backleft45_clear_2s = "overhead_backleft45_clear_2s";
        public const string jump_smash_backleft45_1s = "jump_smash_backleft45_1s";
        public const string jump_smash_backleft45_2s = "jump_smash_backleft45_2s";
        public const string overhead_left90_smash_n = "overhead_left90_smash_n";
        public const string overhead_left90_smash_1s = "overhead_left90_smash_1s";
        public const string overhead_left90_smash_2s = "overhead_left90_smash_2s";
        public const string overhead_backleft45_smash_n = "overhead_backleft45_smash_n";
        public const string overhead_backleft45_smash_1s = "overhead_backleft45_smash_1s";
        public const string overhead_backleft45_smash_2s = "overhead_backleft45_smash_2s";
        public const string overhead_back_clear_highhit = "overhead_back_clear_highhit";
        public const string overhead_back_clear_lowhit = "overhead_back_clear_lowhit";
        public const string overhead_back_clear_1s = "overhead_back_clear_1s";
        public const string overhead_back_clear_2s = "overhead_back_clear_2s";
        public const string jump_smash_back_1s = "jump_smash_back_1s";
        public const string jump_smash_back_2s = "jump_smash_back_2s";
        public const string overhead_back_smash_n = "overhead_back_smash_n";
        public const string overhead_back_smash_1s = "overhead_back_smash_1s";
        public const string overhead_back_smash_2s = "overhead_back_smash_2s";
        public const string overhead_right90_clear_n = "overhead_right90_clear_n";
        public const string overhead_right90_clear_1s = "overhead_right90_clear_1s";
        public const string overhead_right90_clear_2s = "overhead_right90_clear_2s";
        public const string overhead_backright45_clear = "overhead_backright45_clear";
        public const string overhead_backright45_clear_2s = "overhead_backright45_clear_2s";
        public const string overhead_backright45_clear_1s = "overhead_backright45_clear_1s";
        public const string jump_smash_backright45_1s = "jump_smash_backright45_1s";
        public const string jump_smash_backright45_2s = "jump_smash_backright45_2s";
        public const string overhead_right90_smash_n = "overhead_right90_smash_n";
        public const string overhead_right90_smash_1s = "overhead_right90_smash_1s";
        public const string overhead_right90_smash_2s = "overhead_right90_smash_2s";
        public const string overhead_backright45_smash_n = "overhead_backright45_smash_n";
        public const string overhead_backright45_smash_1s = "overhead_backright45_smash_1s";
        public const string overhead_backright45_smash_2s = "overhead_backright45_smash_2s";
        public const string jump_smash_center = "jump_smash_center";
        public const string counter_default_01 = "counter_default_01";
        public const string counter_default_02 = "counter_default_02";
        public const string counter_default_03 = "counter_default_03";
        public const string counter_crossleft_lowhit = "counter_crossleft_lowhit";
        public const string counter_right_lowhit_hook = "counter_right_lowhit_hook";
        public const string rushsave_backleft45_1s = "rushsave_backleft45_1s";
        public const string rushsave_backright45_1s = "rushsave_backright45_1s";
        public const string rushsave_backleft45_2s = "rushsave_backleft45_2s";
        public const string rushsave_backright45_2s = "rushsave_backright45_2s";
        public const string rushsave_back_1s = "rushsave_back_1s";
        public const string rushsave_back_2s = "rushsave_back_2s";
        public const string flappingsave_n_left = "flappingsave_n_left";
        public const string flappingsave_n_right = "flappingsave_n_right";
        public const string flappingsave_left90 = "flappingsave_left90";
        public const string flappingsave_right90 = "flappingsave_right90";
        public const string forehand_clock_method_shots_1 = "forehand_clock_method_shots_1";
        public const string forehand_clock_method_shots_2 = "forehand_clock_method_shots_2";
        public const string forehand_clock_method_shots_3 = "forehand_clock_method_shots_3";
        public const string forehand_clock_method_shots_4 = "forehand_clock_method_shots_4";
        public const string forehand_clock_method_shots_5 = "forehand_clock_method_shots_5";
        public const string backhand_clock_method_shots_6 = "backhand_clock_method_shots_6";
        public const string backhand_clock_method_shots_7 = "backhand_clock_method_shots_7";
        public const string backhand_clock_method_shots_8 = "backhand_clock_method_shots_8";
        public const string backhand_clock_method_shots_9 = "backhand_clock_method_shots_9";
        public const string backhand_clock_method_shots_10 = "backhand_clock_method_shots_10";
        public const string backhand_clock_method_shots_11 = "backhand_clock_method_shots_11";
        public const string backhand_clock_method_shots_mid = "backhand_clock_method_shots_mid";
        public const string fail_bendsave_left90 = "fail_bendsave_left90";
        public const string fail_bendsave_left45 = "fail_bendsave_left45";
        public const string fail_bendsave_center = "fail_bendsave_center";
        public const string fail_bendsave_right45 = "fail_bendsave_right45";
        public const string fail_bendsave_right90 = "fail_bendsave_right90";
        public const string serve_idle = "serve_idle";
    }

    //this script should attach on a gameobject bone (parent of character)
    //root->
    //body->
    // char_parent->
    //    character >>here
    //this movement script is highly relativst to the Ball (or gameobject) script
    public static CharAnimator instance;
    /// <summary>
    /// Supplies per-clip data: the ball offset at contact, the time from clip start to contact and
    /// the integer hit-animation value. It also classifies direction and court depth.
    /// </summary>
    AnimationAdjustment animAdjust;
    Ball ballscript;
    InGameView inGameView;

    /// <summary>
    /// Its speed is the base animSpeed outside the defend slow motion check, which raises it to 3.
    /// </summary>
    public Animator anim;
    /// <summary>
    /// Base animator speed, 1.5 from Awake. ResetHitBallAnimation and the defend slow motion exit
    /// restore it, and the serve delays divide by it (0.5 / 1.5 ≈ 0.33 s).
    /// </summary>
    float animSpeed;   //use to slow down delay the animation of character

    /// <summary>
    /// Speed used by Movement; it is refreshed from walkSpeed or runSpeed only when
    /// SetMovingTargetLocation sets a new target.
    /// </summary>
    float movementSpeed;
    float smoothTime = 0.05f;
    float walkSpeed;
    float runSpeed;
    Vector3 moveToTargetPosition; //the actual location the character will move to
    /// <summary>
    /// Bearing from the target back to the character, in degrees 0–360. CheckMovingDegree computes
    /// it once per new target, and it is not updated while moving.
    /// </summary>
    float movingAngle;
    /// <summary>
    /// Written by the reach checks when they commit a plan; SetMovingTargetLocation forces it false
    /// for returns to center and for the drop-point move.
    /// </summary>
    bool isRunning;
    /// <summary>
    /// Locomotion blend values sent to the animator each frame; they ease toward magnitude 1 when
    /// walking and 2 when running.
    /// </summary>
    float VelX;
    float VelZ;

    /// <summary>
    /// Animator integer parameters. hitBallAnimation and the catch idle serve values are set for
    /// about a frame and then reset, so a transition fires once. The win, lose, end-game and plain
    /// serve values stay set until code clears them.
    /// </summary>
    int hitBallAnimation;
    int serveBallAnimation;
    int winPointAnimation;
    int losePointAnimation;
    int endGameAnimation;

    /// <summary>
    /// Consumed by Fixed_Update, which clears it on its first Locomotion check whether or not a
    /// move was needed.
    /// </summary>
    bool returnPos; // if TRUE  the character will return to the mid of court
    bool isMoving;
    /// <summary>
    /// Set by PlayAnimation. Cleared at the end of SyncAnimation or PlayFailSaveAnimation, or by
    /// StopAnimation and InterruptPlayAnimation.
    /// </summary>
    bool isHitting;

    Transform _Transform;
    public Transform _ballTransform;  //get the Ball target position .. might be better by passing parameter
    /// <summary>
    /// One SmoothDamp velocity reference shared by both VelX and VelZ.
    /// </summary>
    float speed;
    
    /// <summary>
    /// Target blend magnitude: 1 walking, 2 running.
    /// </summary>
    float moveSpace;

    /// <summary>
    /// Ball position relative to the character while it holds the ball to serve, in the character's
    /// frame. GetServerBallPosition converts it through animAdjust.ConvertPositionOffset.
    /// </summary>
    Vector3 serveBallOffset = new Vector3(-.308f, 1.067f, .437f);

    Vector3 centerPosition; //the root  where the character stand at the center

    /// <summary>
    /// Tolerance set through SetDistanceToCenterPos. Fixed_Update walks back only when the
    /// character is farther than this from centerPosition, and the default 0 means any offset
    /// triggers a return.
    /// </summary>
    float distanceFromCenterPos;
    /// <summary>
    /// Set by InterruptReturningPos and cleared at the start of every SetMovingTargetLocation.
    /// </summary>
    bool stopped;
    /// <summary>
    /// True during the drop-point move; it makes SetMovingTargetLocation walk rather than run, and
    /// PlayAnimation clears it.
    /// </summary>
    bool executeMoveToMidPoint;
    float timeToReach;

    /// <summary>
    /// Seconds SyncAnimation waits before it starts moving; written by the reach checks only when
    /// they commit a plan.
    /// </summary>
    float totalDelayTimeForAction;
    /// <summary>
    /// Ground point where the character must stand so the clip's racquet point meets the ball.
    /// Every reach check writes it, previews included, so it holds the result of the last clip
    /// tested.
    /// </summary>
    Vector3 executeActionPos;
    /// <summary>
    /// Seconds SyncAnimation allows for the walk or run before it pulses the hit.
    /// </summary>
    float totalWaitForMoveTime;

    /// <summary>
    /// OnBallHit fires when the ball is placed at the racquet, OnBallServe shortly after a serve
    /// animation starts, and OnHitAnimationRunning at the start of each PlayAnimation.
    /// OnEnteringSlowMo fires on entering smash or defend slow motion; OnExitingSlowMo is raised
    /// only by the smash slow motion exit.
    /// </summary>
    public System.Action OnBallHit;
    public System.Action OnBallServe;
    public System.Action OnHitAnimationRunning;
    public System.Action OnEnteringSlowMo;
    public System.Action OnExitingSlowMo;
    /// <summary>
    /// Receives 3, 2, 1 or 0 from CheckSuperShotCharge after each landed hit.
    /// </summary>
    public System.Action<int> OnSuperShotCharge; // record super shot amount in each sequence

    /// <summary>
    /// Whether SyncAnimation may move the ball at contact. PlayAnimation sets it true. The ground
    /// tier clears it when even its last-chance check fails or a smash was asked for, and
    /// PlayMissedAnimation clears it after starting the hit.
    /// </summary>
    bool canHitBall;
    /// <summary>
    /// Values 1–6 record which height tier succeeded in the committing selection, and 0 means none.
    /// CheckSuperShotCharge and CheckHitAccuracyRank read it.
    /// </summary>
    private int hitAccuracyRate;  // measure the accuracy of the hit (only usable in some circumstances)

    /// <summary>
    /// Blocks PlayAnimation while true. StopAnimation sets it; StartAnimation and
    /// InterruptPlayAnimation clear it.
    /// </summary>
    bool stopAnimation;
    /// <summary>
    /// It defaults to false, so Movement does nothing until DelayTurnOnMovement has run.
    /// </summary>
    bool canMove;                                 // this value is here to prevent adjusting to ball position during special moves like perfectshot

    /// <summary>
    /// Set by SetToPlayerType. Only then does Update run the slow motion checks, and only then can
    /// the debugging cube move.
    /// </summary>
    bool isPlayerController;
    bool canTriggerSmashSlowMo;
    bool canTriggerDefendSmashSlowMo;
    
    /// <summary>
    /// When true, the animator's look-at weight toward the ball is 0.5, otherwise 0.
    /// </summary>
    bool isLookAtBall;

    /// <summary>
    /// Predicted ball samples from GetBallFutureData at heights 3.2, 2.8, 2.0, 1.2, 0.6 and 0.05.
    /// The time and position fields below copy the first five for the selection tiers.
    /// </summary>
    Ball.FutureData jumpHeightData;
    Ball.FutureData overheadHighHeightData;
    Ball.FutureData overheadLowHeightData;
    Ball.FutureData normalHeightData;
    Ball.FutureData nearGroundHeightData;
    Ball.FutureData reachGroundHeightData;
    float jumpHeightTime;
    float overheadHighHeightTime;
    float overheadLowHeightTime;
    float normalHeightTime;
    float nearGroundHeightTime;
    Vector3 JumpHeightPos;
    Vector3 overheadHighHeightPos;
    Vector3 overheadLowHeightPos;
    Vector3 normalHeightPos;
    Vector3 nearGroundHeightPos;

    /// <summary>
    /// Smash slow motion state: the active flag, a real-time start stamp shared with defend slow
    /// motion, a force-stop request from StopSlowMo and a cooldown flag.
    /// </summary>
    bool isJumpSmashSlowMo;
    float counterSlowMoTimer;
    bool forceStopSmashingSlowMo;
    bool smashSlowMoisCD;

    /// <summary>
    /// Defend slow motion state, with the same roles as the smash fields but a one-frame cooldown.
    /// </summary>
    bool isDefendSlowMo;
    bool forceStopDefendSlowMo;
    bool defendSlowMoisCD;
    /// <summary>
    /// Armed by TriggerDefendSlowMo. Update runs the defend check only while it is true, and the
    /// check clears it on failure or on exit.
    /// </summary>
    bool enterDefendSlowMo;

    // Variables for standby
    int currentCatchType;
    /// <summary>
    /// 1 or 2, picked for each catch idle cycle.
    /// </summary>
    int newRandomCatchIdlePose; // The current random pose
    bool isPlayingCatchIdle;

    // Variables for idling between hit to next hit
    bool isPlayingIdle;
    /// <summary>
    /// 1 or 2 after PlayRandomIdle, 0 after StopIdle; sent as the idlePose parameter.
    /// </summary>
    int newRandomIdlePose;  // The current random pose
    bool isTriggerIdle;
    /// <summary>
    /// Sent as the isIdle animator bool; StopIdle clears it.
    /// </summary>
    bool isIdling; // The state of character if its idling or not
    float idleTimer;

    // Variables for super shot
    bool isSuperShotState;
    /// <summary>
    /// Values reported by the _ss getters: the walk time, the walk time plus the clip's contact
    /// time, and the world point where the racquet meets the ball.
    /// </summary>
    float waitForMoveAndExecuteTime_ss;
    float waitForMoveTime_ss;
    Vector3 racquetHitPos_ss;

    // Animation Notify Event for Super shot
    public Action<bool> OnBallSavedAnimation;

    // Suitable type of character movement mode for multiplayer mode
    bool isMultiplayerMode;
    /// <summary>
    /// When true, Fixed_Update never walks the character back to centerPosition.
    /// </summary>
    bool isLegacyMovementMode;

    /// <summary>
    /// characterAccuracy sets the post-hit pause in SyncAnimation through AIStatController.
    /// </summary>
    int characterOffense;
    int characterDefense;
    int characterAccuracy;

    // For Debugging
    GameObject testingCube;

    /// <summary>
    /// With the player's committing reach check, moves the object named Cube to the computed stand
    /// point.
    /// </summary>
    public bool debuggingMode;

    /// <summary>
    /// Caches components and the UI view before any Start runs, so other scripts can use instance
    /// in their Start. centerPosition is still zero here, so the first target is the origin until
    /// setCenterPosition is called.
    /// </summary>
    private void Awake() {
        _Transform = transform;
        moveToTargetPosition = centerPosition;
        instance = this;
        animSpeed = 1.5f;

        animAdjust = GetComponent<AnimationAdjustment>();
        anim = GetComponent<Animator>();
        // GameObject.Find returns null when nothing is named InGameUi, so the GetComponent call
        // then throws.
        inGameView = GameObject.Find("InGameUi").GetComponent<InGameView>();
    }

    // Use this for initialization
    void Start () {
        // Applies the base animator speed and default walk 4 and run 8 units per second;
        // SetMovementSpeed can replace both later.
        anim.speed = animSpeed;
        walkSpeed = 4;
        runSpeed = 8;
        movementSpeed = this.walkSpeed;
        // The public _ballTransform is overwritten here by the object named Ball. Its Ball
        // component supplies every trajectory prediction used below.
        _ballTransform = GameObject.Find("Ball").transform;
        isJumpSmashSlowMo = false;
        forceStopSmashingSlowMo = false;
        smashSlowMoisCD = false;
        isDefendSlowMo = false;
        forceStopDefendSlowMo = false;
        defendSlowMoisCD = false;
        moveToTargetPosition = centerPosition;
        stopAnimation = false;
        ballscript = _ballTransform.gameObject.GetComponent<Ball>();
        // Loads the controller from Resources at this path, replacing any controller assigned in
        // the editor; every parameter name sent in SetAnimationVariable must exist in it.
        anim.runtimeAnimatorController = Resources.Load("Animator/Characters/CharAnimator", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
        testingCube = GameObject.Find("Cube");
    }

    /// WHOLE FIXED UPDATE
    void FixedUpdate()
    {
        // Movement and the return-to-center check run on the physics step.
        Fixed_Update();
    }

    /// WHOLE UPDATE
    void Update()
    {
        // Animator parameters, slow motion checks, look-at and the catch idle restart run once per
        // rendered frame.
        Constant_Update();
    }

    #region SlowMo
    /// <summary>
    /// Called every frame for a player allowed to trigger smash slow motion. Entry needs
    /// CheckIfCanSmash to be true. Exit comes after 1.2 real seconds, when smashing stops being
    /// possible, or on StopSlowMo, and a cooldown then blocks re-entry. Both blocks can run in one
    /// call, so a frame that enters also tests the exit.
    /// </summary>
    void CheckForSmashingSlowMo() {
        if (smashSlowMoisCD || isSuperShotState)
            return;

        if (!isJumpSmashSlowMo) {
            if (CheckIfCanSmash()) {

                FXManager.instance.SlowMoEnabled();
                this.isJumpSmashSlowMo = true;
                // realtimeSinceStartup ignores Time.timeScale, so the 1.2 s limit is measured in
                // real seconds.
                this.counterSlowMoTimer = Time.realtimeSinceStartup;

                if (OnEnteringSlowMo != null)
                    OnEnteringSlowMo ();
            }
        }
        if (isJumpSmashSlowMo) {
            // Each frame of active slow motion re-runs the full smash preview through
            // CheckIfCanSmash.
            if (Time.realtimeSinceStartup - counterSlowMoTimer > 1.2f || !CheckIfCanSmash() || forceStopSmashingSlowMo) {

                FXManager.instance.SlowMoDisabled();
                // Set before the other flags are reset, so any call during the cooldown returns at
                // the top.
                this.smashSlowMoisCD = true;

                if (OnExitingSlowMo != null)
                    OnExitingSlowMo ();

                this.forceStopSmashingSlowMo = false;

                this.isJumpSmashSlowMo = false;
                this.counterSlowMoTimer = 0;
                // WaitForSeconds follows Time.timeScale, so the one-second cooldown is in scaled
                // time.
                StartCoroutine(ResetSmashingSlowMo());

            }
        }
    }

    /// <summary>
    /// Runs only while enterDefendSlowMo is set. Before entry it raises animator speed to 3 for the
    /// check, keeps 3 if slow motion starts and restores animSpeed otherwise. Failure or exit
    /// clears enterDefendSlowMo, so another TriggerDefendSlowMo is needed before the next check.
    /// </summary>
    void CheckForDefendSlowMo() {
        if (defendSlowMoisCD || isSuperShotState)
            return;
        
        if (!isDefendSlowMo) {
            anim.speed = 3;
            // Previews a plain hit; any non-empty clip name counts as defendable.
            if (CheckIfCanDefend()) {

                FXManager.instance.SlowMoEnabled();

                if (OnEnteringSlowMo != null)
                    OnEnteringSlowMo ();

                this.isDefendSlowMo = true;
                this.counterSlowMoTimer = Time.realtimeSinceStartup;
            } else {
                anim.speed = animSpeed;
                this.enterDefendSlowMo = false;
            }
        }
        if (isDefendSlowMo) {
            // The timer stamp is shared with smash slow motion; only one of the two is expected to
            // be active at a time.
            if (Time.realtimeSinceStartup - counterSlowMoTimer > 1.2f || !CheckIfCanDefend() || forceStopDefendSlowMo) {

                FXManager.instance.SlowMoDisabled();

                this.defendSlowMoisCD = true;

                this.forceStopDefendSlowMo = false;

                this.isDefendSlowMo = false;
                this.counterSlowMoTimer = 0;

                this.enterDefendSlowMo = false;

                anim.speed = animSpeed;

                // This cooldown lasts one frame, unlike the one second after a smash.
                StartCoroutine(ResetDefendSlowMo());
            }
        }
    }

    IEnumerator ResetSmashingSlowMo() {
        yield return new WaitForSeconds(1f);
        this.smashSlowMoisCD = false;
    }

    IEnumerator ResetDefendSlowMo() {
        yield return null;
        this.defendSlowMoisCD = false;
    }

    #endregion

    #region Move Calculation

    //get the timing for the character to move from 1 spot to another
    float CalculateMovementTime(Vector3 playerPos, Vector3 destinationPos, bool forceRun)
    {
        // Straight-line travel time at the chosen speed, e.g. 5 units with forceRun at runSpeed 8
        // gives 0.625 s. The result is also stored in timeToReach.
        bool _isRunning = CheckForRunning(destinationPos, forceRun);
        float _moveSpeed = CheckMovementSpeed(_isRunning);
        float distance = Vector3.Distance(destinationPos, playerPos);

        this.timeToReach = (distance / _moveSpeed);
        return timeToReach;
    }

    /// <summary>
    /// Returns seconds, distance over speed: 3 units at walkSpeed 4 gives 0.75 s. A zero speed
    /// gives infinity, or NaN when the distance is also zero.
    /// </summary>
    float CalculateMsTime (Vector3 playerPos, Vector3 destinationPos, float moveSpeed) {
        float distance = Vector3.Distance(destinationPos, playerPos);

        float speed = (distance / moveSpeed);
        return speed;
    }

    /// <summary>
    /// Sets a new destination for Movement. It finishes within its first step, so StartCoroutine
    /// runs it to completion immediately. Returns to center and the drop-point move always walk;
    /// any other target keeps whatever isRunning the last committing reach check left.
    /// </summary>
    IEnumerator SetMovingTargetLocation(Vector3 _targetPosition)
    {
        // Clearing stopped first means the block below always runs.
        stopped = false;

        if (stopped != true)
        {
            if (_targetPosition == centerPosition || executeMoveToMidPoint) {
                isRunning = false;
            } 
            movementSpeed = GetMovementSpeed();
            moveToTargetPosition = _targetPosition;
            // The bearing is computed once here against the new target, and Movement keeps using
            // it until the next target.
            CheckMovingDegree();
        }

        yield break;
    }

    float GetMovementSpeed() 
    {
        if (!isRunning) {
            return walkSpeed;
        } else {
            return runSpeed;
        }
    }

    /// <summary>
    /// Waits one frame, then sets the given point as the target. It is started by name so
    /// Fixed_Update and setCenterPosition can stop an earlier one.
    /// </summary>
    IEnumerator ReturnPosition(Vector3 pos) 
    {
        yield return null;
        StartCoroutine(SetMovingTargetLocation(pos));
    }

    /// <summary>
    /// Slack before the character must start: ball arrival time minus travel time, minus the clip's
    /// lead-in to contact, minus the input term. For example 1.2 − 0.5 − 0.4 − 0.1 leaves 0.2 s; a
    /// negative result means the plan cannot start in time.
    /// </summary>
    float CalculateDelayTime(float ballTime, float moveTime, float animationTime, float inputTime) {

        return ballTime - moveTime - animationTime - inputTime;
    }

    //used to sync the animation with real hiting time
    IEnumerator SyncAnimation(object[] parms)
    {
        // Plays out a planned hit on the timeline the reach check produced. It waits the start
        // delay and sets the stand point as the target, waits the travel time, pulses the clip's
        // hit value, waits the clip's contact time, then places the ball and raises the hit
        // events. Because ExecuteAnimation starts it by name, StopAnimation and
        // InterruptPlayAnimation can cancel it between steps, leaving the ball untouched and
        // returnPos unset.
        float time = (float)parms [0];
        Vector3 targetPos = (Vector3)parms [1];
        // The array order must match the one ExecuteAnimation builds: delay, stand point, clip
        // name, ball position.
        string animationClipName = (string)parms [2];
        Vector3 currentBallPos = (Vector3)parms [3];

        //let the character move to result animation position, the amount of waiting time is calculated before
        yield return new WaitForSeconds(time);
        // totalWaitForMoveTime is read from the field when the next wait starts, so a reach check
        // committed in the meantime changes it.
        StartCoroutine(SetMovingTargetLocation(targetPos));

        //let the character hit the ball at right postion (which is the ball hit the ground at certain position), the amount of waiting time is calculated before
        yield return new WaitForSeconds(totalWaitForMoveTime);

        // Set for one frame so the next Update sends it to the animator once, then cleared so the
        // transition does not repeat.
        hitBallAnimation = animAdjust.GetHitAnimationType(animationClipName);

        yield return null;

        hitBallAnimation = 0;

		// Wait from clip start to racquet contact, taken from the clip's timing data.
		yield return new WaitForSeconds(animAdjust.GetHitBallTime(animationClipName));

        Vector3 newBallPos = animAdjust.GetBallPositionOffset(animationClipName);
        newBallPos = animAdjust.ConvertPositionOffset(newBallPos, this._Transform);

        // The contact point is built from the planned stand point, not from where the character
        // actually ended up.
        newBallPos = targetPos + newBallPos;
        // canHitBall is read only here, so PlayMissedAnimation clearing it after this coroutine
        // started still keeps the ball from moving.
        if (canHitBall) {
            _ballTransform.position = newBallPos;
            if (OnBallHit != null)
                OnBallHit ();
            
            if (OnSuperShotCharge != null) {
                OnSuperShotCharge(CheckSuperShotCharge());
            }
        }

        // Recovery pause that depends on the accuracy stat; after it the character may head back
        // to center.
        yield return new WaitForSeconds(AIStatController.GetDelayDurationByAccuracy(characterAccuracy));

        returnPos = true;
        isHitting = false;
    }

    /// <summary>
    /// Called from Fixed_Update when the animator is heading into Locomotion. It also puts the
    /// animator speed back to animSpeed, ending any raised speed left by the defend check.
    /// </summary>
    void ResetHitBallAnimation() 
    {
        hitBallAnimation = 0;
        anim.speed = animSpeed;
    }

    /// <summary>
    /// Straight-line move toward moveToTargetPosition at movementSpeed per second. Inside
    /// FixedUpdate, Time.deltaTime returns the fixed step, so at run speed 8 and a 0.02 s step each
    /// call covers 0.16 units. Within 0.1 units it stops and eases the blend toward zero.
    /// </summary>
    void Movement ()
    {
        if (!canMove)
            return;
        
        if (Vector3.Distance(_Transform.position, moveToTargetPosition) > 0.1f) {
            _Transform.transform.position += (moveToTargetPosition - _Transform.position).normalized * movementSpeed * Time.deltaTime;
            CheckMovingDirection ();
            isMoving = true;
        } else {
            // Runs every physics step while the character rests at its target, so it also keeps
            // cancelling any drop-point move started by name.
            StopMovement();
            isMoving = false;
        }
    }

    /// <summary>
    /// Pins the target to the current position so Movement stops, cancels a drop-point move started
    /// by name, and eases the blend values one step toward zero.
    /// </summary>
    void StopMovement()
    {
        StopCoroutine("ExecuteMovementToDropPoint");
        moveToTargetPosition = _Transform.position;
        ResetMovingAnimation();
    }

    //check the moving direction for 8 direction
    void CheckMovingDirection() 
    {
        // Splits movingAngle into eight 45° sectors centred on 0, 45, …, 315 and eases VelX and
        // VelZ toward that sector's pair, scaled by moveSpace. Because movingAngle points from the
        // target back to the character, a target straight toward lower z gives 0°, and VelZ heads
        // to −1 walking or −2 running.
        if (isRunning){
            moveSpace = 2;
        } else {
            moveSpace = 1;
        }

        if (movingAngle < 22.5f || movingAngle >= 337.5f) { 
            VelX = Mathf.SmoothDamp(VelX, 0, ref speed, smoothTime );//up
            VelZ = Mathf.SmoothDamp(VelZ, -1 * moveSpace, ref speed, smoothTime );
        } else if (movingAngle >= 22.5f && movingAngle < 67.5f) {
            VelX = Mathf.SmoothDamp(VelX, -1 * moveSpace, ref speed, smoothTime );//up right
            VelZ = Mathf.SmoothDamp(VelZ, -1 * moveSpace, ref speed, smoothTime );
        } else if (movingAngle >= 67.5f && movingAngle < 112.5f) {
            VelX = Mathf.SmoothDamp(VelX, -1 * moveSpace, ref speed, smoothTime );//right
            VelZ = Mathf.SmoothDamp(VelZ, 0, ref speed, smoothTime );
        } else if (movingAngle >= 112.5f && movingAngle < 157.5f) {
            VelX = Mathf.SmoothDamp(VelX, -1 * moveSpace, ref speed, smoothTime );//down right
            VelZ = Mathf.SmoothDamp(VelZ, 1 * moveSpace, ref speed, smoothTime );
        } else if (movingAngle >= 157.5f && movingAngle < 202.5f) {
            VelX = Mathf.SmoothDamp(VelX, 0, ref speed, smoothTime );//down
            VelZ = Mathf.SmoothDamp(VelZ, 1 * moveSpace, ref speed, smoothTime );
        } else if (movingAngle >= 202.5f && movingAngle < 247.5f) {
            VelX = Mathf.SmoothDamp(VelX, 1 * moveSpace, ref speed, smoothTime );//down left
            VelZ = Mathf.SmoothDamp(VelZ, 1 * moveSpace, ref speed, smoothTime );
        } else if (movingAngle >= 247.5f && movingAngle < 292.5f) {
            VelX = Mathf.SmoothDamp(VelX, 1 * moveSpace, ref speed, smoothTime );//left
            VelZ = Mathf.SmoothDamp(VelZ, 0, ref speed, smoothTime );
        } else if (movingAngle >= 292.5f && movingAngle < 337.5f) {
            VelX = Mathf.SmoothDamp(VelX, 1 * moveSpace, ref speed, smoothTime );//up left
            VelZ = Mathf.SmoothDamp(VelZ, -1 * moveSpace, ref speed, smoothTime );
        }
    }

    //get the moving angle for the destination
    void CheckMovingDegree() 
    {
        // Atan2 of the x and z offsets from target to character, converted to degrees. With the
        // character at the origin and the target at (−5, 0, 0), atan2(5, 0) gives 90°, the sector
        // that drives VelX toward −moveSpace.
        movingAngle = Mathf.Atan2 (_Transform.position.x - moveToTargetPosition.x, _Transform.position.z - moveToTargetPosition.z) * 180 / Mathf.PI;

        //if the angle is smaller than 0, plus 360 to it
        if (movingAngle < 0) {
            // Atan2 yields −180 to 180. Adding 360 to negatives gives the 0–360 range the sectors
            // expect, e.g. −45 becomes 315.
            movingAngle += 360;
        }
    }
    #endregion

    /// <summary>
    /// Copies every driven value into the animator each frame. Values are sent only here, so a
    /// one-frame pulse set by a coroutine reaches the animator in the following frame's Update.
    /// </summary>
    void SetAnimationVariable() 
    {
        anim.SetFloat ("VelX", VelX);
        anim.SetFloat ("VelZ", VelZ);
        anim.SetInteger ("hitBallAnimation", hitBallAnimation);
        anim.SetInteger ("serveBallAnimation", serveBallAnimation);
        anim.SetInteger ("winPointAnimation", winPointAnimation);
        anim.SetInteger ("losePointAnimation", losePointAnimation);
        anim.SetInteger ("endGameAnimation", endGameAnimation);
        anim.SetBool ("isIdle", isIdling);
        anim.SetInteger ("idlePose", newRandomIdlePose);
    }
        
    /// <summary>
    /// One SmoothDamp step toward zero per call; repeated calls from Movement bring the blend to
    /// rest.
    /// </summary>
    void ResetMovingAnimation() 
    {
        VelX = Mathf.SmoothDamp(VelX, 0, ref speed, smoothTime );
        VelZ = Mathf.SmoothDamp(VelZ, 0, ref speed, smoothTime );
    }

    //this function is using distance calculation to decide to run or walk
    //more advance calculation might include the actual path or speed of the moving object
    bool CheckForRunning(Vector3 target, bool forceRun) 
    {
        // Runs when the target is more than 2.5 units away or forceRun is set, and walks
        // otherwise: 2.4 units walks, 2.6 runs.
        if (Vector3.Distance(_Transform.position, target) > 2.5 || forceRun) { //if the target is far away 
            return true;
        } else if (Vector3.Distance(_Transform.position, target) < 3){
            return false;
        }
        return false;
    }

    float CheckMovementSpeed(bool _isRunning) 
    {
        if (_isRunning) {
            return runSpeed;
        } else {
            return walkSpeed;
        }
    }

    //interrup the action of returning to middle position
    void InterruptReturningPos() 
    {
        // Clears returnPos so Fixed_Update does not start a return to center; the stopped flag it
        // sets is cleared by the next SetMovingTargetLocation.
        returnPos = false;
        stopped = true;
    }

    /// <summary>
    /// Chooses a clip by trying ball heights from highest to lowest: tier 1 jump, 2 overhead high,
    /// 3 overhead low, 4 normal, 5 near ground, 6 ground. Each tier turns its sampled ball position
    /// into a direction type, then compares the distance to the ball's landing target with
    /// candidate offset lengths, so farther balls get the one- or two-step variant. A tier whose
    /// clip fails CharacterCanReachInTime passes on by bumping hitBallType; the first success ends
    /// the cascade and, when overriding, records the tier in hitAccuracyRate.
    /// </summary>
    public string GetAnimationClipName(int hitBallType, int courtPosType, bool isSmashType, bool _isOverridingMovement) 
    {
        // The name is not reset between tiers, so a tier that picks nothing rechecks the previous
        // tier's clip under the same conditions, fails again and passes control on.
        string animationClipName = string.Empty;

        float ballHittingTimeVar = 0;
        float ballToHitPosvsPlayerPosAngle = 0;
        Vector3 playerPos = _Transform.position;

        // Direction type from animAdjust. The inline labels treat 1 as left, 3 as front, 5 as
        // right, 7 as back, and the even values as the 45° diagonals between them.
        int ballvsPlayerAngleType;

        // Distances use the ball's landing target, while directions use each tier's sampled
        // position.
        Vector3 targetBallPos = ballscript.GetTargetPosition();

        // Only smash requests pick a jump clip. A plain hit leaves the name empty, the reach check
        // fails and tier 2 runs.
        if (hitBallType == 1) { //jump height
            ballHittingTimeVar = jumpHeightTime;

            ballToHitPosvsPlayerPosAngle = CalculateBallAngleFromCharacter (playerPos, JumpHeightPos);
            ballvsPlayerAngleType = animAdjust.getBallvsPlayerPosition (ballToHitPosvsPlayerPosAngle);

            if (isSmashType) {
                switch (ballvsPlayerAngleType) { // measure which direction is ball from character
                case 6: //back right
                    // Farther than the two-step clip's offset length picks the two-step jump
                    // smash; anything nearer uses the one-step clip.
                    if (Vector3.Distance (_Transform.position, targetBallPos) > CalculateExecutePosDistance ("jump_smash_backright45_2s")) {
                        animationClipName = "jump_smash_backright45_2s";
                    } else if (Vector3.Distance (_Transform.position, targetBallPos) > CalculateExecutePosDistance ("jump_smash_backright45_1s")) {
                        animationClipName = "jump_smash_backright45_1s";
                    } else {
                        animationClipName = "jump_smash_backright45_1s";
                    }
                    // A back-right jump smash that cannot be reached falls back to the stationary
                    // center jump smash before the tier-wide check below.
                    if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                        animationClipName = "jump_smash_center";
                    }
                    break;
                case 7: // back center
                    if (Vector3.Distance (_Transform.position, targetBallPos) > CalculateExecutePosDistance ("jump_smash_back_2s")) {
                        animationClipName = "jump_smash_back_2s";
                    } else if (Vector3.Distance (_Transform.position, targetBallPos) > CalculateExecutePosDistance ("jump_smash_back_1s")) {
                        animationClipName = "jump_smash_back_1s";
                    } else {
                        animationClipName = "jump_smash_back_1s";
                    }
                    if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                        animationClipName = "jump_smash_center";
                    }
                    break;
                case 8: // back left
                    if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("jump_smash_backleft45_2s")) {
                        animationClipName = "jump_smash_backleft45_2s";
                    } else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("jump_smash_backleft45_1s")) {
                        animationClipName = "jump_smash_backleft45_1s";
                    } else {
                        animationClipName = "jump_smash_backleft45_1s";
                    }

                    if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                        animationClipName = "jump_smash_center";
                    }
                    break;
                // Any other direction, the front ones included, uses the center jump smash.
                default: 
                    animationClipName = "jump_smash_center";
                    break;
                        
                }
            } else {
                // Hit type
            }
            // Tier-wide check: failure moves on to overhead high, and success while overriding
            // scores 1, the top accuracy.
            if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                hitBallType = 2;
            } else if (_isOverridingMovement) {
                hitAccuracyRate = 1;
            }   
        }

		// Smash requests get side, back or, with courtPosType 1, net smash clips. Plain hits have
		// clips only for left, right, and for back with courtPosType 3; any other combination
		// keeps the earlier tier's name.
		if (hitBallType == 2) { // overhead high

            ballHittingTimeVar = overheadHighHeightTime;

            ballToHitPosvsPlayerPosAngle = CalculateBallAngleFromCharacter (playerPos, overheadHighHeightPos);
            ballvsPlayerAngleType = animAdjust.getBallvsPlayerPosition (ballToHitPosvsPlayerPosAngle);

			if (isSmashType) {
				switch (ballvsPlayerAngleType) { 
				case 1: // left
					// Worked case: if the two-step offset is 2.0 long and the one-step offset 1.2,
					// a target 1.5 away picks overhead_left90_smash_1s and one 0.8 away picks the
					// _n clip.
					if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_left90_smash_2s")) {
						animationClipName = "overhead_left90_smash_2s";
					} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_left90_smash_1s")) {
						animationClipName = "overhead_left90_smash_1s";
					} else {
						animationClipName = "overhead_left90_smash_n";
					}
					break;
				case 2:	// forehand fl 45
					if (courtPosType == 1) { // if ball is on top side of court, we can valid the hitting position on net zone
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("net_smash_forehand_fl45_2s")) {
							animationClipName = "net_smash_forehand_fl45_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("net_smash_forehand_fl45_1s")) {
							animationClipName = "net_smash_forehand_fl45_1s";
						} else {
							animationClipName = "net_smash_forehand_fl45_n";
						}
					}
					break;
				case 3: // forehand center	
					if (courtPosType == 1) { // if ball is on top side of court, we can valid the hitting position on net zone
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("net_smash_forehand_front_2s")) {
							animationClipName = "net_smash_forehand_front_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("net_smash_forehand_front_1s")) {
							animationClipName = "net_smash_forehand_front_1s";
						} else {
							animationClipName = "net_smash_forehand_front_n";
						}
					}
					break;
				case 4:	// forehand fr 45				
					if (courtPosType == 1) { // if ball is on top side of court, we can valid the hitting position on net zone
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("net_smash_forehand_fr45_2s")) {
							animationClipName = "net_smash_forehand_fr45_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance ("net_smash_forehand_fr45_1s")) {
							animationClipName = "net_smash_forehand_fr45_1s";
						} else {
							animationClipName = "net_smash_forehand_fr45_n";
						}
					}
					break;
				case 5:	// right
					if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_right90_smash_2s")) {
						animationClipName = "overhead_right90_smash_2s";
					} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_right90_smash_1s")) {
						animationClipName = "overhead_right90_smash_1s";
					} else {
						animationClipName = "overhead_right90_smash_n";
					}
					break;
				case 6:	// back right 45
					if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backright45_smash_2s")) {
						animationClipName = "overhead_backright45_smash_2s";
					} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backright45_smash_1s")) {
						animationClipName = "overhead_backright45_smash_1s";
					} else {
						animationClipName = "overhead_backright45_smash_n";
					}
					break;
				case 7:	// back
					if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_back_smash_2s")) {
						animationClipName = "overhead_back_smash_2s";
					} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_back_smash_1s")) {
						animationClipName = "overhead_back_smash_1s";
					} else {
						animationClipName = "overhead_back_smash_n";
					}		
					break;				
				case 8:	// back left 45
					if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backleft45_smash_2s")) {
						animationClipName = "overhead_backleft45_smash_2s";
					} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backleft45_smash_1s")) {
						animationClipName = "overhead_backleft45_smash_1s";
					} else {
						animationClipName = "overhead_backleft45_smash_n";
					}
					break;
				default: 
					break;
				}
			} else {
				switch (ballvsPlayerAngleType) {
				case 1: // left
					// For plain left and right hits, targets beyond the two-step reach still get
					// the one-step clear.
					if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_left90_clear_2s")) {
						animationClipName = "overhead_left90_clear_1s";
					} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_left90_clear_1s")) {
						animationClipName = "overhead_left90_clear_1s";
					} else {
						animationClipName = "overhead_left90_clear_leftleg";
					}
					break;
				case 5: // right
					if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_right90_clear_2s")) {
						animationClipName = "overhead_right90_clear_1s";
					} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_right90_clear_1s")) {
						animationClipName = "overhead_right90_clear_1s";
					} else {
						animationClipName = "overhead_right90_clear_n";
					}
					break;
				case 7: // back
					if (courtPosType == 3) { // if ball is on center, combined with overhead high, in this situation, the character played shorter shot					
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_back_clear_2s")) {
							animationClipName = "overhead_back_clear_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_back_clear_1s")) {
							animationClipName = "overhead_back_clear_1s";
						} else {
							animationClipName = "overhead_back_clear_lowhit";
						}						
					}
					break;
				default: 
					break;
				}	 
			}
			
            // Failure moves on to overhead low, and success while overriding scores 2.
            if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                hitBallType = 3;
            } else if (_isOverridingMovement) {
                hitAccuracyRate = 2;
            }
        }


        // Overhead low has no smash clips, so a smash request keeps the earlier tier's name and
        // fails again here.
        if (hitBallType == 3) { // overhead low

            ballHittingTimeVar = overheadLowHeightTime;

            ballToHitPosvsPlayerPosAngle = CalculateBallAngleFromCharacter (playerPos, overheadLowHeightPos);
            ballvsPlayerAngleType = animAdjust.getBallvsPlayerPosition (ballToHitPosvsPlayerPosAngle);

			if (isSmashType) {
				
			} else {
	            switch (ballvsPlayerAngleType) {					
	                case 1: // left
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("backhand_left_highshot_2step")) {
							animationClipName = "backhand_left_highshot_2step";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("backhand_left_highshot_1step")) {
							animationClipName = "backhand_left_highshot_1step";
						} else {
							animationClipName = "side_left_highhit_n";
						}
	                    break;		  
	                case 2: // top left 45. Check if the ball is on top court or the bottom court					
						if (courtPosType == 1 || courtPosType == 2) {
							// Starts from the standing clip and upgrades in order, so the two-step
							// check, coming last, wins when both distances are met.
							animationClipName = "bendsave_left45_highhit_n_n";
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_left45_highhit_n_1s")) {
								animationClipName = "bendsave_left45_highhit_n_1s";
							}
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_left45_highhit_n_2s")) {
								animationClipName = "bendsave_left45_highhit_n_2s";
							}
						}			
	                    break;	  
	                case 3: // top center				
						if (courtPosType == 1 || courtPosType == 2) {
							animationClipName = "bendsave_front_highhit_n_n";
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_front_highhit_n_1")) {
								animationClipName = "bendsave_front_highhit_n_1";
							}
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_front_highhit_n_2")) {
								animationClipName = "bendsave_front_highhit_n_2";
							}
						} else if (courtPosType == 3) { // if ball is on center, combined with overhead low, in this situation, the character played short shot
							animationClipName = "counter_front_midhit02_high";
						}
	                    break;
	                case 4: // top right 45
						
						if (courtPosType == 1 || courtPosType == 2) { // if ball is on top side of court, we can valid the hitting position on net zone
							animationClipName = "bendsave_right45_highhit_n_n";
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_right45_highhit_n_1s")) {
								animationClipName = "bendsave_right45_highhit_n_1s";
							}
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_right45_highhit_n_2s")) {
								animationClipName = "bendsave_right45_highhit_n_2s";
							}
						}			
	                    break;	  
	                case 5: // right				
						animationClipName = "side_right_highhit_normal";
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_right_highhit_n_1s")) {
							animationClipName = "side_right_highhit_n_1s";
						}
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_right_highhit_n_2s")) {
							animationClipName = "side_right_highhit_n_2s";
						}
	                    break;
	                case 6: // bottom right 45
						
						if (courtPosType == 1 || courtPosType == 2) { // if ball is on top side of court, we can valid the hitting position on net zone
							animationClipName = "side_backright45_highhit_n_n";
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_backright45_highhit_n_1s")) {
								animationClipName = "side_backright45_highhit_n_1s";
							}
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_backright45_highhit_n_2s")) {
								animationClipName = "side_backright45_highhit_n_2s";
							}
						}
						// With courtPosType 3 the back-right ball is played as an overhead clear
						// sized by distance.
						if (courtPosType == 3) { // if ball is on center, combined with overhead low, in this situation, the character played shorter shot
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backright45_clear_2s")) {
								animationClipName = "overhead_backright45_clear_2s";
							} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backright45_clear_1s")) {
								animationClipName = "overhead_backright45_clear_1s";
							} else {
								animationClipName = "overhead_backright45_clear";
							}
						}
	                    break;	
	                case 7: // bottom center
						if (courtPosType == 3) { // if ball is on center, combined with overhead low, in this situation, the character played shorter shot
							animationClipName = "overhead_back_clear_highhit";
						}
	                    break;
	                case 8: // bottom left 45
						
						if (courtPosType == 2) { // if ball is on top side of court, we can valid the hitting position on net zone
							animationClipName = "backhand_bl45_highshot_1step";
						} else if (courtPosType == 3) { // if ball is on center, combined with overhead low, in this situation, the character played short shot					
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backleft45_clear_2s")) {
								animationClipName = "overhead_backleft45_clear_2s";
							} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("overhead_backleft45_clear_1s")) {
								animationClipName = "overhead_backleft45_clear_1s";
							} else {
								animationClipName = "overhead_backleft45_clear";
							}
						}			
	                    break;		  	 
	                default: 
	                    break;
	    		}
			}
			
            // Failure moves on to normal height, and success while overriding scores 3.
            if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                hitBallType = 4;
            } else if (_isOverridingMovement) {
                hitAccuracyRate = 3;
            }
    	}

        // Each branch sizes the clip by distance, then drops to the standing variant if the
        // stepped one cannot be reached, before the tier-wide check.
        if (hitBallType == 4) { // normal

            ballHittingTimeVar = normalHeightTime;

            ballToHitPosvsPlayerPosAngle = CalculateBallAngleFromCharacter (playerPos, normalHeightPos);
            ballvsPlayerAngleType = animAdjust.getBallvsPlayerPosition (ballToHitPosvsPlayerPosAngle);

			if (isSmashType) {
				
			} else {
	            switch (ballvsPlayerAngleType) {					
	                case 1: 
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("backhand_left_midshot_2step")) {
							animationClipName = "backhand_left_midshot_2step";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("backhand_left_midshot_1step")) {
							animationClipName = "backhand_left_midshot_1step";
						} else {
							animationClipName = "side_left_midhit_n";
						}	
						// Gives the standing clip one more try inside this tier before the
						// tier-wide check below.
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "side_left_midhit_n";
						}
	                    break;		  
	                case 2: // top left  45		
						if (courtPosType == 1 || courtPosType == 2) { 
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_left45_midhit_n_2s")) {
								animationClipName = "bendsave_left45_midhit_n_2s";
							} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_left45_midhit_n_1s")) {
								animationClipName = "bendsave_left45_midhit_n_1s";
							} else {
								animationClipName = "bendsave_left45_midhit_n_n";
							}
							if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
								animationClipName = "bendsave_left45_midhit_n_n";
							}
						}									
	                    break;	  
	                case 3: // top center								
						if (courtPosType == 1 || courtPosType == 2) { 
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_front_midhit_n_2s")) {
								animationClipName = "bendsave_front_midhit_n_2s";
							} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_front_midhit_n_1s")) {
								animationClipName = "bendsave_front_midhit_n_1s";
							} else {
								animationClipName = "bendsave_front_midhit_n_n";
							}
							if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
								animationClipName = "bendsave_front_midhit_n_n";
							}
						} else if (courtPosType == 3) { // if ball is on center, combined with overhead low, in this situation, the character played short shot
							animationClipName = "counter_front_midhit02_normal";
						}
	                    break;
	                case 4: // top right 45				
						if (courtPosType == 1 || courtPosType == 2) { 
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_right45_midhit_n_2s")) {
								animationClipName = "bendsave_right45_midhit_n_2s";
							} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_right45_midhit_n_1s")) {
								animationClipName = "bendsave_right45_midhit_n_1s";
							} else {
								animationClipName = "bendsave_right45_midhit_n_n";
							}	
							if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
								animationClipName = "bendsave_right45_midhit_n_n";
							}
						}								
	                    break;	
	                case 5: // right									
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_right_midhit_n_2s")) {
							animationClipName = "side_right_midhit_n_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_right_midhit_n_1s")) {
							animationClipName = "side_right_midhit_n_1s";
						} else {
							animationClipName = "side_right_midhit_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "side_right_midhit_n";
						}
	                    break;
	                case 6: // bottom right 45				
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_backright45_midhit_n_2s")) {
							animationClipName = "side_backright45_midhit_n_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_backright45_midhit_n_1s")) {
							animationClipName = "side_backright45_midhit_n_1s";
						} else {
							animationClipName = "side_backright45_midhit_n_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "side_backright45_midhit_n_n";
						}
	                    break;		 
	                case 8: // bottom left 45
						// Back-left always uses the one-step backhand, with no distance sizing.
						animationClipName = "backhand_bl45_midshot_1step";
	                    break;		  	 
	                default: 
	                    break;
	            }
			}
			
            // Failure moves on to near ground, and success while overriding scores 4.
            if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                hitBallType = 5;
            } else if (_isOverridingMovement) {
                hitAccuracyRate = 4;
            }
        }


        // Repeats the normal-height pattern with low clips, using the 0.6 sample.
        if (hitBallType == 5) { // near ground

            ballHittingTimeVar = nearGroundHeightTime;

            ballToHitPosvsPlayerPosAngle = CalculateBallAngleFromCharacter (playerPos, nearGroundHeightPos);
            ballvsPlayerAngleType = animAdjust.getBallvsPlayerPosition (ballToHitPosvsPlayerPosAngle);

			if (isSmashType) {
				
			} else {
	            switch (ballvsPlayerAngleType) {		
	                case 1:
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("backhand_left_lowshot_2step")) {
							animationClipName = "backhand_left_lowshot_2step";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("backhand_left_lowshot_1step")) {
							animationClipName = "backhand_left_lowshot_1step";
						} else {
							animationClipName = "side_left_lowhit_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "side_left_lowhit_n";
						}
	                    break;		  
	                case 2: // top left 45					
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_left45_lowhit_n_2s")) {
							animationClipName = "bendsave_left45_lowhit_n_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_left45_lowhit_n_1s")) {
							animationClipName = "bendsave_left45_lowhit_n_1s";
						} else {
							animationClipName = "bendsave_left45_lowhit_n_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "bendsave_left45_lowhit_n_n";
						}
	                    break;	  
	                case 3: // top center				
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_front_lowhit_n_2s")) {
							animationClipName = "bendsave_front_lowhit_n_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_front_lowhit_n_1s")) {
							animationClipName = "bendsave_front_lowhit_n_1s";
						} else {
							animationClipName = "bendsave_front_lowhit_n_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "bendsave_front_lowhit_n_n";
						}
	                    break;
	                case 4:	// top right 45				
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_right45_lowhit_n_2s")) {
							animationClipName = "bendsave_right45_lowhit_n_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_right45_lowhit_n_1s")) {
							animationClipName = "bendsave_right45_lowhit_n_1s";
						} else {
							animationClipName = "bendsave_right45_lowhit_n_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "bendsave_right45_lowhit_n_n";
						}
	                    break;	  
	                case 5: // right								
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_right_lowhit_2s_n")) {
							animationClipName = "side_right_lowhit_2s_n";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_right_lowhit_1s_n")) {
							animationClipName = "side_right_lowhit_1s_n";
						} else {
							animationClipName = "side_right_lowhit_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "side_right_lowhit_n";
						}
	                    break;
	                case 6: // bottom right 45						
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_backright45_lowhit_n_2s")) {
							animationClipName = "side_backright45_lowhit_n_2s";
						} else if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_backright45_lowhit_n_1s")) {
							animationClipName = "side_backright45_lowhit_n_1s";
						} else {
							animationClipName = "side_backright45_lowhit_n_n";
						}	
						if (!CharacterCanReachInTime(animationClipName, _isOverridingMovement)) {
							animationClipName = "side_backright45_lowhit_n_n";
						}
	                    break;
	                case 8: // bottom left 45
						animationClipName = "backhand_bl45_lowshot_1step";
	                    break;
	                default: 
	                    break;
	            }
			}
			
            // Failure moves on to the ground tier, and success while overriding scores 5.
            if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                hitBallType = 6;
            } else if (_isOverridingMovement) {
                hitAccuracyRate = 5;
            }
        }	

        // The ground tier reuses the near-ground time and position; the 0.05 sample is read only
        // by CharacterCanReachBeforeHitGround.
        if (hitBallType == 6) { // reach ground

            ballHittingTimeVar = nearGroundHeightTime;

            ballToHitPosvsPlayerPosAngle = CalculateBallAngleFromCharacter (playerPos, nearGroundHeightPos);
            ballvsPlayerAngleType = animAdjust.getBallvsPlayerPosition (ballToHitPosvsPlayerPosAngle);

            // Drawn on every pass through this tier. Range on ints excludes the upper bound, so it
            // gives 1 to 5, one value per counter clip below.
            int _randomRollForCounter = UnityEngine.Random.Range(1,6);

			if (isSmashType) {
				
			} else {
	            switch (ballvsPlayerAngleType) {		
	                case 1:
						// Beyond the side clip's reach the side clip is used. Nearer than that,
						// the backhand clock-method shots are tried from 11 down to 7.
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_left_lowhit_n")) {
							animationClipName = "side_left_lowhit_n";
						} else {
							// Each check tests the current name: if 11 and 10 fail but 9 passes,
							// the remaining checks re-test 9, pass and keep it; if all fail, 7
							// stays.
							animationClipName = "backhand_clock_method_shots_11";
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_10";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_9";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_8";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_7";
							}
						}
						// For courtPosType 2 and above, a target beyond the flapping save's reach
						// overrides whatever was chosen above.
						if (courtPosType > 1 && Vector3.Distance(_Transform.position, targetBallPos) >= CalculateExecutePosDistance("flappingsave_left90")) {
							animationClipName = "flappingsave_left90";
						}
	                    break;		  
	                case 2: // top left 45					
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_left45_lowhit_n_n")) {
							animationClipName = "bendsave_left45_lowhit_n_n";
						} else {
							animationClipName = "backhand_clock_method_shots_11";
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_10";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_9";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_8";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "backhand_clock_method_shots_7";
							}
						}
						if (courtPosType > 1 && Vector3.Distance(_Transform.position, targetBallPos) >= CalculateExecutePosDistance("flappingsave_n_left")) {
							animationClipName = "flappingsave_n_left";
						}
	                    break;	  
	                case 4:	// top right 45				
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("bendsave_right45_lowhit_n_n")) {
							animationClipName = "bendsave_right45_lowhit_n_n";
						} else {
							animationClipName = "forehand_clock_method_shots_1";
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_2";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_3";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_4";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_5";
							}
						}
						if (courtPosType > 1 && Vector3.Distance(_Transform.position, targetBallPos) >= CalculateExecutePosDistance("flappingsave_n_right")) {
							animationClipName = "flappingsave_n_right";
						}
	                    break;	  
	                case 5: // right								
						if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("side_right_lowhit_n")) {
							animationClipName = "side_right_lowhit_n";
						} else {
							animationClipName = "forehand_clock_method_shots_1";
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_2";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_3";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_4";
							}
							if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
								animationClipName = "forehand_clock_method_shots_5";
							}
						}
						if (courtPosType > 1 && Vector3.Distance(_Transform.position, targetBallPos) >= CalculateExecutePosDistance("flappingsave_right90")) {
							animationClipName = "flappingsave_right90";
						}
	                    break;
	                case 6: // bottom right 45							
						// With courtPosType 3 the rush save is tried first. If it, or the name
						// carried from an earlier tier, cannot be reached, a flapping save or the
						// forehand clock-method chain follows.
						if (courtPosType == 3) {
							animationClipName = "rushsave_backright45_1s";
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("rushsave_backright45_2s")) {
								animationClipName = "rushsave_backright45_2s";
							}
						} 
						if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
							if (Vector3.Distance(_Transform.position, targetBallPos) >= CalculateExecutePosDistance("flappingsave_n_right")) {
								animationClipName = "flappingsave_n_right";
							} else {
								animationClipName = "forehand_clock_method_shots_1";
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "forehand_clock_method_shots_2";
								}
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "forehand_clock_method_shots_3";
								}
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "forehand_clock_method_shots_4";
								}
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "forehand_clock_method_shots_5";
								}
							}
						}
	                    break;	
	                case 8: // bottom left 45
						if (courtPosType == 3) {
							animationClipName = "rushsave_backleft45_1s";
							if (Vector3.Distance (_Transform.position, targetBallPos) >= CalculateExecutePosDistance("rushsave_backleft45_2s")) {
								animationClipName = "rushsave_backleft45_2s";
							}
						}
						if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
							if (Vector3.Distance(_Transform.position, targetBallPos) >= CalculateExecutePosDistance("flappingsave_n_left")) {
								animationClipName = "flappingsave_n_left";
							} else {
								animationClipName = "backhand_clock_method_shots_11";
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "backhand_clock_method_shots_10";
								}
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "backhand_clock_method_shots_9";
								}
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "backhand_clock_method_shots_8";
								}
								if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
									animationClipName = "backhand_clock_method_shots_7";
								}
							}
						}
	                    break;			  	 
	                // Directions 3 and 7, and any value outside 1–8, take a random counter clip
	                // with no distance check.
	                default: 
						switch (_randomRollForCounter) {
							case 1:
								animationClipName = "counter_default_01";
								break;
							case 2:
								animationClipName = "counter_default_03";
								break;
							case 3:
								animationClipName = "counter_default_02";
								break;
							case 4:
								animationClipName = "counter_crossleft_lowhit";
								break;
							case 5:
								animationClipName = "counter_right_lowhit_hook";
								break;
							default:
								break;
						}
	                    break;
	            }
			}
			
            // A failed ground tier leaves hitBallType 0 but still returns the name, so callers
            // cannot treat a non-empty result as reachable. When overriding, the clip gets a last
            // chance against the 0.05 sample; smash requests always lose canHitBall here, which
            // PlayAnimation uses to retry as a plain hit.
            if (!CharacterCanReachInTime (animationClipName, _isOverridingMovement)) {
                hitBallType = 0;

                if (_isOverridingMovement) {
                    if (!CharacterCanReachBeforeHitGround (animationClipName) || isSmashType) {
                        canHitBall = false;
                    } else {
                        hitAccuracyRate = 6;
                    }
                }
            } else if (_isOverridingMovement) {
                hitAccuracyRate = 6;
            }
        }

        // We send it whatever the ability result
        if (_isOverridingMovement && isMultiplayerMode)
        {
            // Reported after every overriding selection in multiplayer. A failed smash followed by
            // PlayAnimation's plain retry therefore produces two reports for one hit.
            if (OnBallSavedAnimation != null)
                OnBallSavedAnimation(canHitBall);
        }

        return animationClipName;
    }

    /// <summary>
    /// Wraps animAdjust.CaptureDirection; getBallvsPlayerPosition turns the resulting angle into a
    /// direction type.
    /// </summary>
    float CalculateBallAngleFromCharacter(Vector3 playerPos, Vector3 hitBallPos) {
        float degree = 0;

        degree = animAdjust.CaptureDirection (playerPos, hitBallPos);

        return degree;
    }

    /// <summary>
    /// Length of the clip's stored ball offset from the origin, used as that clip's reach
    /// threshold. The vertical part counts too: an offset of (1.2, 0.9, 0.5) is about 1.58 long.
    /// </summary>
    private float CalculateExecutePosDistance(string _acn) {
        Vector3 _ballPosOffset = animAdjust.GetBallPositionOffset(_acn);
        float _distance = Vector3.Distance(new Vector3(0,0,0), _ballPosOffset);

        return _distance;
    }

    //check if the character can reach the destination in hit out time
    bool CharacterCanReachInTime(string animationClipName, bool _isOverridingMovement) {

        // Finds the point where the clip's racquet offset lands on the ball's predicted position
        // at the clip's contact height, then tests walk and run plans against the ball's arrival
        // time. Only with _isOverridingMovement does it commit the delay, travel time and run flag
        // that SyncAnimation uses; executeActionPos is written on every call.
        if (animationClipName == string.Empty) {
            return false;
        }

        Vector3 ballPosOffset = animAdjust.GetBallPositionOffset(animationClipName);

        float moveTimeByWalk;
        float moveTimeByRun;
        float hitTime;
        Ball.FutureData data; 
        // Once the ball is descending, a contact height at or above its current height can no
        // longer be met, so the clip is rejected. Before the apex, any height is sampled.
        if (ballscript.HasReachApex) {
            if (ballscript.GetCurrentPosition().y > ballPosOffset.y) {
                data = ballscript.GetBallFutureDataNearY(ballPosOffset.y);
            } else {
                return false;
            }
        } else {
            data = ballscript.GetBallFutureDataNearY (ballPosOffset.y);
        }

        Vector3 offsetPos = animAdjust.GetBallPositionOffset (animationClipName);
        offsetPos = animAdjust.ConvertPositionOffset (offsetPos, this._Transform);
        // Subtracting the world-space offset puts the racquet point, not the character's root, on
        // the ball; flattening y keeps the stand point on the ground.
        Vector3 moveToAdjustPos = data.position - offsetPos; // extra point that can make ball at exact target(data.position)
        moveToAdjustPos.y = 0;

        // With the default speeds, a stand point 4 units away takes 1.0 s walking and 0.5 s
        // running.
        moveTimeByWalk = CalculateMsTime(_Transform.position, moveToAdjustPos, this.walkSpeed);
        moveTimeByRun = CalculateMsTime(_Transform.position, moveToAdjustPos, this.runSpeed);
        hitTime = animAdjust.GetHitBallTime(animationClipName);
        // The input term passed to CalculateDelayTime is the current Time.time less
        // animAdjust.inputDelayTime.
        float tempKeyInTime = Time.time;
        tempKeyInTime -= animAdjust.inputDelayTime;

        // Execute 
        executeActionPos = moveToAdjustPos;

        // Debug aid: shows the stand point of the player's committed plan.
        if (isPlayerController && debuggingMode && _isOverridingMovement) {
            testingCube.transform.position = executeActionPos;
        }

        float delay = CalculateDelayTime(data.timeToReach, moveTimeByWalk, hitTime, tempKeyInTime);
        float delayRunning = CalculateDelayTime(data.timeToReach, moveTimeByRun, hitTime, tempKeyInTime);
        // With runSpeed above walkSpeed, delay never exceeds delayRunning. Walking is chosen when
        // both plans leave slack, running when only the run plan does.
        if (delay > 0 && delayRunning > 0) {
            if (_isOverridingMovement) {
                totalDelayTimeForAction = delay;
                totalWaitForMoveTime = moveTimeByWalk;
                isRunning = false;
            }

            return true; // character can reach there with the animation
        } else if (delay < 0 && delayRunning > 0) {
            if (_isOverridingMovement) {
                totalDelayTimeForAction = delayRunning;
                totalWaitForMoveTime = moveTimeByRun;
                isRunning = true;
            }

            return true; // character can reach there with the animation if use running
        } else if (delayRunning < 0 && delay < 0) { // both move time are error mean can't reach in time.
            if (_isOverridingMovement) {
                totalDelayTimeForAction = 0;
                totalWaitForMoveTime = moveTimeByRun;
                isRunning = true;
            }

            return false; // character can't reach there with the animation
        } else {            
            Debug.Log ("Error in returning");

            return false;
        }
    }

    //check if the character can reach the destination in hit out time
    bool CharacterCanReachBeforeHitGround(string animationClipName) {
        // Same plan as CharacterCanReachInTime, but aimed at the ball's 0.05-height sample and
        // with 0.1 s taken off both slacks. It commits the timing fields and executeActionPos on
        // every call, and is called only from the ground tier while overriding.
        if (animationClipName == string.Empty) {
            Debug.Log ("No animation clip name found under CharacterCanReachBeforeHitGround () ");
            return false;
        }

        float moveTimeByWalk;
        float moveTimeByRun;
        float hitTime;

        Vector3 offsetPos = animAdjust.GetBallPositionOffset (animationClipName);
        offsetPos = animAdjust.ConvertPositionOffset (offsetPos, this._Transform);
        Vector3 moveToAdjustPos = reachGroundHeightData.position - offsetPos; // extra point that can make ball at exact target(data.position)
        moveToAdjustPos.y = 0;

        moveTimeByWalk = CalculateMsTime(_Transform.position, moveToAdjustPos, this.walkSpeed);
        moveTimeByRun = CalculateMsTime(_Transform.position, moveToAdjustPos, this.runSpeed);
        hitTime = animAdjust.GetHitBallTime(animationClipName);
        float tempKeyInTime = Time.time;
        tempKeyInTime -= animAdjust.inputDelayTime;

        // Execute 
        executeActionPos = moveToAdjustPos;

        float delay = CalculateDelayTime(reachGroundHeightData.timeToReach, moveTimeByWalk, hitTime, tempKeyInTime);
        float delayRunning = CalculateDelayTime(reachGroundHeightData.timeToReach, moveTimeByRun, hitTime, tempKeyInTime);

        // Adjusting time as not acurrate
        delay -= 0.1f;
        // With both slacks reduced by 0.1 s, a plan needs more than 0.1 s of slack: 0.15 passes,
        // 0.08 fails.
        delayRunning -= 0.1f;

        if (delay > 0 && delayRunning > 0) {
            totalDelayTimeForAction = delay;
            totalWaitForMoveTime = moveTimeByWalk;
            isRunning = false;

            return true; // character can reach there with the animation
        } else if (delay < 0 && delayRunning > 0) {
            totalDelayTimeForAction = delayRunning;
            totalWaitForMoveTime = moveTimeByRun;
            isRunning = true;

            return true; // character can reach there with the animation if use running
        } else if (delayRunning < 0 && delay < 0) { // both move time are error mean can't reach in time.
            totalDelayTimeForAction = 0;
            totalWaitForMoveTime = moveTimeByRun;
            isRunning = true;

            return false; // character can't reach there with the animation
        } else {            
            Debug.Log ("error");

            return false;
        }
    }

    /// <summary>
    /// When user is using manual mode, we need to validate hit if he can hit that ball or not
    /// </summary>
    bool CheckIfCanDefend() {
        // Previews a plain hit without committing timing. It returns true for any non-empty name,
        // which the ground tier can return even after its reach check failed; the preview still
        // rewrites executeActionPos.
        string defendClipName = AnimationClipSelection (false, false);
        
        // If result is not empty, means that clip name for hit is avaliable.
        if (defendClipName != string.Empty)
        {
            return true;
        }
        return false;
        
    }

    //move character to the middle point between dropping point and middle point
    IEnumerator ExecuteMovementToDropPoint() {
        // Heads for the point halfway between the character and the ball's landing target:
        // standing at (0, 0, 0) with the target at (2, 0, 4) gives (1, 0, 2). Setting
        // executeMoveToMidPoint first makes this move walk.
        Vector3 nearDropPointPos = (ballscript.GetTargetPosition() + transform.position) * 0.5f;
        executeMoveToMidPoint = true;
        yield return StartCoroutine("SetMovingTargetLocation", nearDropPointPos);
		
    }

    //play the animation if needed
    void ExecuteAnimation(string animationClipName, Vector3 currentBallPos) {
        
        // Stop current run script of the character
        StopCoroutine("SyncAnimation");

        // Cancels a hit already running, then starts SyncAnimation with the timing fields
        // committed by the last overriding reach check. The values travel in one object array
        // because a coroutine started by name takes a single argument.
        object[] parms = new object[] {totalDelayTimeForAction, executeActionPos, animationClipName, currentBallPos};
        StartCoroutine ("SyncAnimation", parms);
    }

    /// <summary>
    /// After t seconds of scaled time, enables Movement and asks Fixed_Update to return to center.
    /// </summary>
    IEnumerator DelayTurnOnMovement(float t) 
    {
        yield return new WaitForSeconds(t);
        this.canMove = true;
        this.returnPos = true;
    }

    /// <summary>
    /// Determines animation clip name for this particular hit.
    /// </summary>
    /// <returns>The animation clip name.</returns>
    /// <param name="isSmashType">If set to <c>true</c> is smash type.</param>
    string AnimationClipSelection(bool isSmashType, bool _isOverridingMovement) {
        // Classifies the ball's landing depth against the character's z through animAdjust, then
        // runs the tiered selection. Passing _isOverridingMovement true commits timing and
        // accuracy; false only previews.
        Vector3 targetBallPos = ballscript.GetTargetPosition();
        GameObject parent = this.transform.gameObject;
        string animationClipName = string.Empty;

        // The cascade always starts at tier 1, the jump height.
        int isAwayOrToward = 1;

        //Capture player court depth, get the moving postion, play the animation at right moment

        int courtPosType = animAdjust.getCourtPositionType (targetBallPos.z, parent.transform.position.z);

        animationClipName = GetAnimationClipName(isAwayOrToward, courtPosType, isSmashType, _isOverridingMovement);

        return animationClipName;
    }

    /// <summary>
    /// Raises OnBallServe after 0.5 s divided by the animator's base speed; with animSpeed 1.5 that
    /// is about 0.33 s.
    /// </summary>
    IEnumerator ServeLow() 
    {
        yield return new WaitForSeconds (0.5f * (1 / animSpeed));
        
        // Slow motion
        if (OnBallServe != null)
        OnBallServe();
    }

    /// <summary>
    /// Same timing as ServeLow; the two differ only in the serve value their public callers set.
    /// </summary>
    IEnumerator ServeHigh() 
    {
        yield return new WaitForSeconds (0.5f * (1 / animSpeed));

        // Slow motion
        if (OnBallServe != null)
            OnBallServe();
    }
    /// <summary>
    /// when stand by, character will play random animation by check the catch type
    /// </summary>
    IEnumerator PlayRandomCatchIdle() 
    {
        // Started by Update while the animator sits in one of the five pose03 catch idle states.
        // It maps currentCatchType 1–5 to a pair of serve values (catch type 3 gives 31 and 32),
        // waits 3 to 5 seconds, then pulses one of the pair for a frame before setting −1. An
        // unknown catch type logs and pulses 0.
        int tempServeSelection1;
        int tempServeSelection2;

        switch (currentCatchType) {
            case 1:
                tempServeSelection1 = 11;
                tempServeSelection2 = 12;
                break;
            case 2:
                tempServeSelection1 = 21;
                tempServeSelection2 = 22;
                break;
            case 3:
                tempServeSelection1 = 31;
                tempServeSelection2 = 32;
                break;
            case 4:
                tempServeSelection1 = 41;
                tempServeSelection2 = 42;
                break;
            case 5:
                tempServeSelection1 = 51;
                tempServeSelection2 = 52;
                break;
            default:
                tempServeSelection1 = 0;
                tempServeSelection2 = 0;
                Debug.Log ("Error in finding temp serve selection");
                break;
        }

        // Set before the wait so Update does not restart the cycle every frame while it is
        // pending.
        this.isPlayingCatchIdle = true;

        float newRandomTriggerTimer = UnityEngine.Random.Range (3f, 5f);
        // Range on ints excludes the upper bound, so this gives 1 or 2.
        newRandomCatchIdlePose = UnityEngine.Random.Range(1,3);

        yield return new WaitForSeconds (newRandomTriggerTimer);

        if (this.newRandomCatchIdlePose == 1) {
            serveBallAnimation = tempServeSelection1;
        } else if (this.newRandomCatchIdlePose == 2) {
            serveBallAnimation = tempServeSelection2;
        }     
        yield return null;

        // After the pulse the value becomes −1, while StopStandby and ForceIdle use 0.
        serveBallAnimation = -1;

        this.isPlayingCatchIdle = false;
    }

    /// <summary>
    /// Stops movement, picks win animation 1–3 and stops looking at the ball. The value stays until
    /// Fixed_Update sees Locomotion ahead or StopAnimation clears it.
    /// </summary>
    IEnumerator PlayWinningPointAnimation() 
    {
        this.StopMovement();
        winPointAnimation = UnityEngine.Random.Range(1,4);
        this.isLookAtBall = false;
        yield return null;
    }

    IEnumerator PlayLosingPointAnimation() 
    {
        this.StopMovement();
        losePointAnimation = UnityEngine.Random.Range(1,4);
        this.isLookAtBall = false;
        yield return null;
    }

    /// <summary>
    /// Scripted hit for a super shot. It moves to the stand point, waits the walk time plus a fixed
    /// 0.5 s, pulses the clip's hit value, waits the contact time, then puts the ball at the
    /// racquet point and raises OnBallHit. It ignores canHitBall, and isSuperShotState stays set
    /// for the whole run, blocking slow motion and new super shots.
    /// </summary>
    IEnumerator SyncSuperShotAnimation(string _acn, float _timeToMove, Vector3 _actionPos)
    {
        isSuperShotState = true;

        StartCoroutine (SetMovingTargetLocation (_actionPos));

        yield return new WaitForSeconds (_timeToMove);

        yield return new WaitForSeconds (0.5f);

        hitBallAnimation = animAdjust.GetHitAnimationType (_acn);

        yield return null;

        yield return new WaitForSeconds (animAdjust.GetHitBallTime (_acn));

        // Contact point built from the planned stand point, as in SyncAnimation.
        Vector3 newBallPos = animAdjust.GetBallPositionOffset (_acn);
        newBallPos = animAdjust.ConvertPositionOffset (newBallPos, this._Transform);

        newBallPos = _actionPos + newBallPos;

        _ballTransform.position = newBallPos;
        if (OnBallHit != null)
            OnBallHit ();

        returnPos = true;

        isSuperShotState = false;
    }

    #region Fix / Constant Update
    /// <summary>
    /// Moves the character, then acts while the animator's next state is Locomotion, meaning a
    /// transition into it is under way. It clears the hit, win, lose and end-game values so they do
    /// not fire again, and performs any pending return to center. Once Locomotion is the settled
    /// state there is no next state, so this block is skipped.
    /// </summary>
    void Fixed_Update()
    {
        Movement();

        if (anim.GetNextAnimatorStateInfo (0).IsName ("Locomotion")) {
            ResetHitBallAnimation ();
            winPointAnimation = 0;
            losePointAnimation = 0;
            endGameAnimation = 0;

            if (returnPos && !isLegacyMovementMode) {
                // A return happens only beyond distanceFromCenterPos; either way the request is
                // consumed.
                if (Vector3.Distance(_Transform.position, centerPosition) > distanceFromCenterPos) {
                    StopCoroutine("ReturnPosition");
                    StartCoroutine("ReturnPosition", centerPosition);
                    returnPos = false;
                } else {
                    returnPos = false;
                }
            }
        }
    }

    /// <summary>
    /// Per-frame work: animator parameters first, then the player's slow motion checks, the look-at
    /// target and the catch idle restart.
    /// </summary>
    void Constant_Update()
    {
        SetAnimationVariable();

        if (isPlayerController) {
            // While enabled, the smash check runs the full clip selection every frame.
            if (canTriggerSmashSlowMo) {
                CheckForSmashingSlowMo ();
            }
            if (canTriggerDefendSmashSlowMo && enterDefendSlowMo) {
                CheckForDefendSlowMo ();
            }
        }

        // Toggle Look At Animation
        if (_ballTransform != null)
        {
            // The look-at target always follows the ball; only the weight switches it on or off.
            anim.SetLookAtPosition(_ballTransform.position);

            if (isLookAtBall)
            {
                anim.SetLookAtWeight(0.5f);
            }
            else
            {
                anim.SetLookAtWeight(0f);
            }
        }

        // For Random standby pose
        if (!isPlayingCatchIdle)
        {
            // Any of the five pose03 catch idle states starts the random catch idle;
            // isPlayingCatchIdle blocks further restarts until the cycle ends.
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("catch_idle_A_pack.catch_idle_pose03_A") ||
                anim.GetCurrentAnimatorStateInfo(0).IsName("catch_idle_B_pack.catch_idle_pose03_B") ||
                anim.GetCurrentAnimatorStateInfo(0).IsName("catch_idle_C_pack.catch_idle_pose03_C") || 
                anim.GetCurrentAnimatorStateInfo(0).IsName("catch_idle_D_pack.catch_idle_pose03_D") || 
                anim.GetCurrentAnimatorStateInfo(0).IsName("catch_idle_E_pack.catch_idle_pose03_E"))
            {
                StopCoroutine("PlayRandomCatchIdle");
                
                StartCoroutine("PlayRandomCatchIdle");
            }
        }
    }
    #endregion

    /// <summary>
    /// Plays the random idle while stand by state.
    /// </summary>
    IEnumerator PlayRandomIdle() 
    {
        // After 0.1 to 0.3 s, picks idle pose 1 or 2 for the animator; StopIdle cancels it by name
        // and resets the pose to 0.
        this.isPlayingIdle = true;

        float newRandomTriggerTimer = UnityEngine.Random.Range (0.1f, 0.3f);

        yield return new WaitForSeconds (newRandomTriggerTimer);

        newRandomIdlePose = UnityEngine.Random.Range(1,3);

        yield return null;

        this.isPlayingIdle = false;
    }

    void StopIdle()
    {
        this.isPlayingIdle = false;

        StopCoroutine("PlayRandomIdle");

        newRandomIdlePose = 0;
        isIdling = false;
    }

    /// <summary>
    /// Turns the tier recorded in hitAccuracyRate into a charge: tiers 1–3 (jump and overhead) give
    /// 3, normal and near ground give 2, the ground tier gives 1, and no tier gives 0.
    /// </summary>
    int CheckSuperShotCharge() {
        switch (this.hitAccuracyRate) {
            case 1:
            case 2:
            case 3:
                return 3; // Excellent
            case 4:
            case 5:
                return 2; // Good
            case 6:
                return 1; // Poor
            default:
                return 0; // None
        }
    }

    #region Public

    /// <summary>
    /// Gets the ball future data.
    /// </summary>
    public void GetBallFutureData() {
        // Samples the ball's predicted flight at six heights and caches the time and position for
        // the matching selection tier. It must run for the current flight before PlayAnimation or
        // any preview, or the tiers read data from the previous flight.
        reachGroundHeightData = ballscript.GetBallFutureDataNearY(.05f);
        nearGroundHeightData = ballscript.GetBallFutureDataNearY(0.6f);
        normalHeightData = ballscript.GetBallFutureDataNearY(1.2f);
        overheadLowHeightData = ballscript.GetBallFutureDataNearY(2f);
        overheadHighHeightData = ballscript.GetBallFutureDataNearY(2.8f);
        jumpHeightData = ballscript.GetBallFutureDataNearY(3.2f);

        nearGroundHeightTime = nearGroundHeightData.timeToReach;
        normalHeightTime = normalHeightData.timeToReach;
        overheadLowHeightTime = overheadLowHeightData.timeToReach;
        overheadHighHeightTime = overheadHighHeightData.timeToReach;
        jumpHeightTime = jumpHeightData.timeToReach;

        nearGroundHeightPos = nearGroundHeightData.position;
        normalHeightPos = normalHeightData.position;
        overheadLowHeightPos = overheadLowHeightData.position;
        overheadHighHeightPos = overheadHighHeightData.position;
        JumpHeightPos = jumpHeightData.position;
    }

    /// <summary>
    /// Plaies the animation.
    /// </summary>
    /// <param name="isSmashType">If this should be smash hit. @@</param>
    public void PlayAnimation(bool isSmashType) {
        // Starts the hit for the current ball. It resets the accuracy tier, raises
        // OnHitAnimationRunning, cancels a drop-point move and runs the committing selection; if a
        // smash cannot be reached at all, it retries once as a plain hit. A playable clip goes to
        // ExecuteAnimation, an unhittable ball gets a fail save, and an empty name only logs.
        if (stopAnimation)
            return;

        this.hitAccuracyRate = 0; // Reset an accuracy rate everytime we hit.
        isHitting = true;

        if (OnHitAnimationRunning != null)
        OnHitAnimationRunning ();

        this.canHitBall = true;

        StopCoroutine("ExecuteMovementToDropPoint");
        executeMoveToMidPoint = false;
        Vector3 currentBallPos = ballscript.GetCurrentPosition ();
        string selectedAnimationClipName = string.Empty;

        selectedAnimationClipName = AnimationClipSelection(isSmashType, true);

        // canHitBall false after a smash request marks the smash as unreachable; it is reset so
        // the plain retry is judged afresh.
        if (!canHitBall && isSmashType) {
            canHitBall = true;
            selectedAnimationClipName = AnimationClipSelection(false, true);
        }

        // Clears returnPos so Fixed_Update does not send the character back to center during the
        // hit.
        InterruptReturningPos();

        if (selectedAnimationClipName != string.Empty) {
            if (canHitBall) {

                ExecuteAnimation(selectedAnimationClipName, currentBallPos);

            } else {
                StartCoroutine ("PlayFailSaveAnimation");
            }
        } else {
            Debug.Log ("no hit ball animation");
        }
    }

    /// <summary>
    /// Plays a missed save toward the near-ground sample's direction. Front and back diagonals
    /// share the 45° clips, and front and back share the center clip. It pulses the hit value for
    /// one frame and then releases the character to return.
    /// </summary>
    IEnumerator PlayFailSaveAnimation() {

        string animationClipName = string.Empty;
        float ballToHitPosvsPlayerPosAngle = 0;
        Vector3 playerPos = _Transform.position;
        ballToHitPosvsPlayerPosAngle = CalculateBallAngleFromCharacter (playerPos, nearGroundHeightPos);
        int ballvsPlayerAngleType = animAdjust.getBallvsPlayerPosition (ballToHitPosvsPlayerPosAngle);

        switch (ballvsPlayerAngleType) {
            case 1:
                animationClipName = "fail_bendsave_left90";
                break;
            case 2:
            case 8:
                animationClipName = "fail_bendsave_left45";
                break;
            case 3:
            case 7:
                animationClipName = "fail_bendsave_center";
                break;
            case 4:
            case 6:
                animationClipName = "fail_bendsave_right45";
                break;
            case 5:
                animationClipName = "fail_bendsave_right90";
                break;
            default:
                animationClipName = "fail_bendsave_center";
                break;
        }

        hitBallAnimation = animAdjust.GetHitAnimationType (animationClipName);

        yield return null;

        hitBallAnimation = 0;
        returnPos = true;
        isHitting = false;
    }

    /// <summary>
    /// Gets the can character hit ball that ball is currenting moving
    /// </summary>
    /// <returns><c>true</c>, if can character hit ball was gotten, <c>false</c> otherwise.</returns>
    public bool GetCanCharacterHitBall() {
        // A preview like CheckIfCanDefend: true for any non-empty plain-hit name, which the ground
        // tier can return without passing its reach check.
        string tempAnimationClipname = AnimationClipSelection(false, false);
        if (tempAnimationClipname != string.Empty) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves the character to drop point.
    /// </summary>
    public void MoveCharacterToDropPoint() {
        // Restarts the drop-point move by name, which is what lets StopMovement and PlayAnimation
        // cancel it.
        StopCoroutine("ExecuteMovementToDropPoint");
        StartCoroutine("ExecuteMovementToDropPoint");
    }

    /// <summary>
    /// Plaies the animation missed.
    /// </summary>
    /// <param name="isSmashType">If this should be smash hit. @@</param>
    public void PlayMissedAnimation(bool isSmashType) {
        // Runs the normal hit so the character moves and swings, then clears canHitBall.
        // SyncAnimation reads the flag only at contact, so the ball is not moved and OnBallHit is
        // not raised.
        PlayAnimation(isSmashType);
        canHitBall = false;
    }

    /// <summary>
    /// Launch the character to next launching point
    /// </summary>
    /// <returns>The ball launch position.</returns>
    /// <param name="isSmashType">If this should be smash hit. @@</param>
    public Vector3 GetBallLaunchPosition(bool isSmashType = false) {
        // Previews the clip for the current ball and returns where its racquet point would be.
        // That is the stand point left in executeActionPos by the preview's last reach check,
        // which tested the returned clip, plus the clip offset in world space.
        string executeAnimationClipName = AnimationClipSelection(isSmashType, false);
        Vector3 ballPosOffset = animAdjust.GetBallPositionOffset(executeAnimationClipName);

        Vector3 ballShootingPos = animAdjust.ConvertPositionOffset(ballPosOffset, this._Transform);
        ballShootingPos = this.executeActionPos + ballShootingPos;

        return ballShootingPos;
    }

    /// <summary>
    /// Plaies the serving to let character ready for serving.
    /// Called before we do serving
    /// </summary>
    public void PlayServing() {
        // Serve value 1 readies the serve; it stays set until another serve call, StopStandby or
        // ForceIdle replaces it.
        serveBallAnimation = 1;
        this.isLookAtBall = true;
    }

    /// <summary>
    /// Plaies the serve low.
    /// </summary>
    public void PlayServeLow() {

        // Serve value 2, then OnBallServe after the short delay; in multiplayer it reports
        // canHitBall true at once.
        this.canHitBall = true;
        serveBallAnimation = 2;
        this.isLookAtBall = true;
        StartCoroutine (ServeLow ());

        if (isMultiplayerMode && OnBallSavedAnimation != null)
            OnBallSavedAnimation(this.canHitBall);
    }

    /// <summary>
    /// Plaies the serve high.
    /// </summary>
    public void PlayServeHigh() {

        // Serve value 3; otherwise the same as PlayServeLow.
        this.canHitBall = true;
        serveBallAnimation = 3;
        this.isLookAtBall = true;
        StartCoroutine (ServeHigh ());

        if (isMultiplayerMode && OnBallSavedAnimation != null)
            OnBallSavedAnimation(this.canHitBall);
    }

    /// <summary>
    /// Picks one of five catch types. The roll 1–5 gives serve value 10, 20, …, 50 and is stored as
    /// currentCatchType, which later selects the 11/12 … 51/52 pair in PlayRandomCatchIdle.
    /// </summary>
    public void PlayStandby() {
        int tempSingleServeType = UnityEngine.Random.Range(1,6);

        switch (tempSingleServeType)
        {
            case 1:
                serveBallAnimation = 10;
                break;
            case 2:
                serveBallAnimation = 20;
                break;
            case 3:
                serveBallAnimation = 30;
                break;
            case 4:
                serveBallAnimation = 40;
                break;
            case 5:
                serveBallAnimation = 50;
                break;

            default:
                break;
        }

        this.currentCatchType = tempSingleServeType;
        this.isLookAtBall = true;
    }

    /// <summary>
    /// Cancels the catch idle cycle and clears the serve value.
    /// </summary>
    public void StopStandby() {
        this.isPlayingCatchIdle = false;
        StopCoroutine("PlayRandomCatchIdle");

        serveBallAnimation = 0;
    }

    /// <summary>
    /// Gets the server ball position. Used to calculate the position of the ball while holding at server
    /// </summary>
    /// <returns>The server ball position.</returns>
    public Vector3 GetServerBallPosition() {
        // Held serve ball position: serveBallOffset converted for the character's current
        // orientation, added to its position.
        Vector3 toadd;
        Vector3 ballServerPosition = animAdjust.ConvertPositionOffset (serveBallOffset, this._Transform);
        toadd = this._Transform.position + ballServerPosition;
        return toadd;
    }

    /// <summary>
    /// Plaies the Intermediate Notify for Animation.. end when game end, rally won, service games won
    /// </summary>
    public void PlayWinningPoint() {
        StartCoroutine("PlayWinningPointAnimation");
    }

    /// <summary>
    /// Plaies the Intermediate Notify for Animation.. end when game end, rally lost, service games win
    /// </summary>
    public void PlayLosingPoint() {
        StartCoroutine("PlayLosingPointAnimation");
    }

    /// <summary>
    /// Plaies the won game animation.
    /// </summary>
    public void PlayWonGame() {
        // End-game value 1 for a win and 2 for a loss; Fixed_Update clears it once Locomotion is
        // next.
        this.endGameAnimation = 1;
        this.isLookAtBall = false;
    }

    /// <summary>
    /// Plaies the lost game animation.
    /// </summary>
    public void PlayLostGame() {
        this.endGameAnimation = 2;
        this.isLookAtBall = false;
    }

    /**
     * Sets the character center position.
     * pos is the new position of the root center
     */
    public void setCenterPosition(Vector3 pos) {
        // Moves the home spot. In Locomotion or idle_pose the return starts now, one frame later;
        // in any other state returnPos defers it until Fixed_Update sees the animator heading into
        // Locomotion.
        this.centerPosition = pos;

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Locomotion") || anim.GetCurrentAnimatorStateInfo(0).IsName("idle_pose")) {
            StopCoroutine("ReturnPosition");
            StartCoroutine("ReturnPosition", centerPosition);
        } else {
            returnPos = true;
        }
    }

    /// <summary>
    /// Turns on movement in 0.875f
    /// </summary>
    public void TurnOnMovement() 
    {
        // Restarts the 0.875 s countdown, so repeated calls push back the moment movement resumes.
        StopCoroutine("DelayTurnOnMovement");
        StartCoroutine("DelayTurnOnMovement", 0.875f);
    }

    /// <summary>
    /// Turns off movement.
    /// </summary>
    public void TurnOffMovement() 
    {
        // Takes effect at once: Movement exits early, any pending return is dropped and the target
        // is pinned where the character stands.
        this.canMove = false;
        this.returnPos = false;
        StopMovement();
    }

    /// <summary>
    /// Starts the animation.
    /// </summary>
    public void StartAnimation() {
        stopAnimation = false;
    }

    /// <summary>
    /// Stops the animation.
    /// </summary>
    public void StopAnimation() {
        // Cancels the current hit, stops moving and blocks PlayAnimation until StartAnimation or
        // InterruptPlayAnimation. Win and lose values are cleared; serve and end-game values are
        // left as they are.
        hitBallAnimation = 0;
        StopCoroutine("SyncAnimation");
        isHitting = false;
        StopMovement();

        stopAnimation = true;
        winPointAnimation = 0;
        losePointAnimation = 0;
    }

    /// <summary>
    /// Sets the movement speed.
    /// </summary>
    /// <param name="walkingSpeed">Walking speed.</param>
    /// <param name="runningSpeed">Running speed.</param>
    public void SetMovementSpeed(float walkingSpeed, float runningSpeed) {
        // Affects later reach checks and the speed chosen for the next target, not a move already
        // under way.
        walkSpeed = walkingSpeed;
        runSpeed = runningSpeed;
    }

    /// <summary>
    /// Sets to player type, Character animator script which attaches to player GameObject is different from it attaches on opponent GameObject
    /// Plus ability on manual control
    /// </summary>
    /// <param name="smashSlowMo">If set to <c>true</c> smash slow mo.</param>
    /// <param name="defendSmashSlowMo">If set to <c>true</c> defend smash slow mo.</param>
    public void SetToPlayerType(bool smashSlowMo = false, bool defendSmashSlowMo = false) {
        // Marks this character as the player's; the two flags decide whether Update runs the smash
        // and defend slow motion checks.
        this.isPlayerController = true;
        this.canTriggerSmashSlowMo = smashSlowMo;
        this.canTriggerDefendSmashSlowMo = defendSmashSlowMo;
    }

    /// <summary>
    /// Checks if can smash.
    /// </summary>
    /// <returns><c>true</c>, if can be smashed, <c>false</c> otherwise.</returns>
    public bool CheckIfCanSmash() {
        // Previews a smash and accepts only jump and net smash clips, then re-checks reach without
        // committing. Overhead smash clips, and any selection that ended in a lower tier, give
        // false.
        string smashClipName = AnimationClipSelection (true, false);

        switch(smashClipName) {
            case "jump_smash_center":
            case "jump_smash_back_2s":
            case "jump_smash_back_1s":
            case "jump_smash_backright45_2s":
            case "jump_smash_backright45_1s":
            case "jump_smash_backleft45_2s":
            case "jump_smash_backleft45_1s":
            case "net_smash_forehand_fl45_n":
            case "net_smash_forehand_fl45_1s":
            case "net_smash_forehand_fl45_2s":
            case "net_smash_forehand_front_n":
            case "net_smash_forehand_front_1s":
            case "net_smash_forehand_front_2s":
            case "net_smash_forehand_fr45_n":
            case "net_smash_forehand_fr45_1s":
            case "net_smash_forehand_fr45_2s":
                if (CharacterCanReachInTime (smashClipName, false)) {
                    return true;
                } else {
                    return false;
                }
            default:
                return false;
        }
    }

    /// <summary>
    /// Stops the slow mo.
    /// </summary>
    public void StopSlowMo() {
        // Only requests the stop; the next slow motion check in Update performs the exit and
        // starts the cooldown.
        if (isJumpSmashSlowMo) {
            forceStopSmashingSlowMo = true;
        }
        if (isDefendSlowMo) {
            forceStopDefendSlowMo = true;
        }
    }

    /// <summary>
    /// Sets the distance to center position.
    /// </summary>
    /// <param name="distance">Distance.</param>
    public void SetDistanceToCenterPos(float distance) {
        distanceFromCenterPos = distance;
    }

    /// <summary>
    /// Interrups the play animation.
    /// </summary>
    public void InterruptPlayAnimation() {
        // Cancels a hit in progress without touching movement, and also clears stopAnimation so
        // PlayAnimation works again.
        StopCoroutine("SyncAnimation");
        stopAnimation = false;
        isHitting = false;
    }

    /// <summary>
    /// Arms one defend slow motion check; Update runs it only if SetToPlayerType enabled defend
    /// slow motion.
    /// </summary>
    public void TriggerDefendSlowMo() {
        enterDefendSlowMo = true;
    }

    /// <summary>
    /// Plays a fixed clip for the requested height, 1 jump smash through 5 low bend save, placed so
    /// its racquet point meets ballAdjustedPos; no reach check is made. It stores the walk time,
    /// the walk time plus contact time and the racquet point for the _ss getters, then runs
    /// SyncSuperShotAnimation. Heights outside 1–5 log and do nothing, as does a call while a super
    /// shot runs.
    /// </summary>
    public void PlaySuperShotAnimation(int height, Vector3 ballAdjustedPos) {
        if (isSuperShotState)
            return;
        
        string clipName;

        switch (height) {
            case 1:
                clipName = "jump_smash_center";
                break;
            case 2:
                clipName = "overhead_back_clear_lowhit";
                break;
            case 3:
                clipName = "overhead_back_smash_n";
                break;
            case 4:
                clipName = "counter_front_midhit02_normal";
                break;
            case 5:
                clipName = "bendsave_front_lowhit_n_n";
                break;

            default:
                clipName = string.Empty;
                Debug.Log ("Specified Animation not found");
            break;
        }

        if (clipName == string.Empty)
            return;

        float moveTime;

        Vector3 ballPosOffset = animAdjust.GetBallPositionOffset(clipName);
        ballPosOffset = animAdjust.ConvertPositionOffset(ballPosOffset, this._Transform);

        Vector3 moveToAdjustPos = ballAdjustedPos - ballPosOffset; // extra point that can make ball at exact target(data.position)
        moveToAdjustPos.y = 0;

        // Timing is planned at walk speed: 2 units at walkSpeed 4 gives 0.5 s.
        moveTime = CalculateMsTime(_Transform.position, moveToAdjustPos, this.walkSpeed);

        waitForMoveTime_ss = moveTime;
        waitForMoveAndExecuteTime_ss = moveTime + animAdjust.GetHitBallTime(clipName);

        racquetHitPos_ss = animAdjust.GetBallPositionOffset (clipName);
        racquetHitPos_ss = animAdjust.ConvertPositionOffset (racquetHitPos_ss, this._Transform);
        racquetHitPos_ss = moveToAdjustPos + racquetHitPos_ss;

        StartCoroutine (SyncSuperShotAnimation (clipName, moveTime, moveToAdjustPos));
    }

    public float GetWaitingTimeForMovement_ss() {
        return waitForMoveTime_ss;
    }

    public float GetWaitingTimeForSupershot_ss() {
        return waitForMoveAndExecuteTime_ss;
    }

    public Vector3 GetRacquetHitPosition_ss() {
        return racquetHitPos_ss;
    }

    /// <summary>
    /// Shows an Excellent, Good or Poor toast, using the same grouping as CheckSuperShotCharge;
    /// tier 0 shows nothing.
    /// </summary>
    public void CheckHitAccuracyRank() {
        switch (hitAccuracyRate) {
            case 1:
            case 2:
            case 3:
                inGameView.StartToast("HitIndication_Excellent_In", "HitIndication_Excellent_Out", 1, 0);
                break;
            case 4:
            case 5:
                inGameView.StartToast("HitIndication_Good_In", "HitIndication_Good_Out", 1, 0);
                break;
            case 6:
                inGameView.StartToast("HitIndication_Poor_In", "HitIndication_Poor_Out", 1, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the character stat.
    /// </summary>
    /// <param name="_offense">Offense.</param>
    /// <param name="_defense">Defense.</param>
    /// <param name="_accuracy">Accuracy.</param>
    public void SetCharacterStat(int _offense, int _defense, int _accuracy) {
        this.characterOffense = _offense;
        this.characterDefense = _defense;
        this.characterAccuracy = _accuracy;
    }

    /// <summary>
    /// Sets the tap to move location. Used to set the location to move while player playing manual mode
    /// </summary>
    /// <param name="_pos">Position.</param>
    public void SetTapToMoveLocation(Vector3 _pos) {
        // Manual move: it runs or walks according to whatever isRunning was last left, and always
        // walks when the spot is centerPosition.
        StartCoroutine (SetMovingTargetLocation (_pos));       
    }

    /// <summary>
    /// Sets to legacy movement mode. Previous movement algorithms
    /// </summary>
    public void SetToLegacyMovementMode() {
        // Turns off the automatic return to center in Fixed_Update.
        this.isLegacyMovementMode = true;
    }

    /// <summary>
    /// Sets as multiplayer mode.
    /// </summary>
    public void SetAsMultiplayerMode() {
        // Turns on the OnBallSavedAnimation reports for hits and serves.
        this.isMultiplayerMode = true;
    }

    public void CallDefaultAnimation() {
        // Set without a one-frame reset; Fixed_Update clears it once the animator heads into
        // Locomotion.
        this.hitBallAnimation = 35;
    }

    public void ForceIdle() {
        // Clears the serve value without stopping a running catch idle cycle, which may set it
        // again.
        this.serveBallAnimation = 0;
    }
    #endregion
}
