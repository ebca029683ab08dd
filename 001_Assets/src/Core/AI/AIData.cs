/*
 * Holds static tuning values for the AI: serve targets and timers, response-time ranges, court
 * distance bands, heights, trigger chances, dialog thresholds and smash offence limits. The fields
 * are plain mutable statics that other classes read directly. AIStatController and OpponentAI use
 * them for response delays, serve timing and net offsets.
 */
using UnityEngine;

public class AIData
{
    #region service targeting range to serve
    public static float minSingleServeX = 0.0f;
    public static float maxSingleServeX = 2.65f;
    public static float minSingleServeZ = -2.0f;
    public static float maxSingleServeZ = -6.78f;

    public static float minMistakeServeX = 0.2f;
    public static float maxMistakeServeX = 0.5f;
    public static float mistakeServeZ = 5.0f;

    /// <summary>
    /// OpponentAI.ResetServeTimer picks a serve delay between these two values when it is given no
    /// explicit time.
    /// </summary>
    public static float minServeTimer = 1.0f;
    public static float maxServeTimer = 1.2f;
    #endregion

    #region AI Response Time
    /// <summary>
    /// Response delays come from two adjoining ranges split at maxNormalResponseTime: 0 to 0.2
    /// seconds and 0.2 to 1.0 seconds. OpponentAI scales both by its ball speed setting.
    /// </summary>
    public static float minResponseTime = 0.0f;
    public static float maxNormalResponseTime = 0.2f;
    public static float maxResponseTime = 1.0f;

    public static float minSmashResponseTime = 0.0f;
    public static float maxSmashResponseTime = 0.2f;
    #endregion

    #region check range to hit for mistakes
    public static float maxSingleSideDistance = 2.6f;       //for singles
    public static float maxSideDistance = 3.0f;             //for doubles

    public static float outOfBoundRange = 0.2f;             //out bound distance

    public static float smashHeight = 3.5f;

    public static float minSmashDistance = 5.0f;
    public static float maxSmashDistance = 6.7f;
    #endregion

    #region for determination of AI mistakes
    public static float missBall = 0.3f;
    public static float netBall = 0.4f;
    public static float outBall = 0.6f;
    #endregion

    #region touch net offset
    /// <summary>
    /// OpponentAI sets the ball's TouchNetOffset to netBallOffset for a net mistake. For a normal
    /// hit it uses a random value between normalBallOffset and normalBallMaxOffset.
    /// </summary>
    public static float netBallOffset = 0.0f;
    public static float normalBallOffset = 0.5f;
    public static float normalBallMaxOffset = 2.0f;
    #endregion

    #region court direction
    //1 = player side, -1 = opponent
    public static float playerSide = 1.0f;
    public static float aiSide = -1.0f;
    #endregion

    #region in-game playable area [new]
    /// <summary>
    /// Each shot kind has a min and max distance pair. The drive band ends where the clear and
    /// smash bands begin at 5.5, and clear and smash share the same 5.5 to 6.7 band.
    /// </summary>
    public static float minNetBallRange = 0.8f;
    public static float maxNetBallRange = 1.0f;

    public static float minDropShotRange = 1.5f;
    public static float maxDropShotRange = 2.5f;

    public static float minDriveShotRange = 1.5f;
    public static float maxDriveShotRange = 5.5f;

    public static float minClearShotRange = 5.5f;
    public static float maxClearShotRange = 6.7f;

    public static float minSmashShotRange = 5.5f;
    public static float maxSmashShotRange = 6.7f;

    public static float minSideShotRange = 2.0f;
    public static float maxSideShotRange = 2.6f;
    #endregion

    #region AI court position
    public static float frontRange = 1.0f;
    public static float frontBackRange = 2.0f;
    public static float centerFrontRange = 3.5f;
    public static float centerRange = 4.5f;
    public static float centerBackRange = 5.5f;
    public static float backRange = 6.7f;
    #endregion

    #region Service Positions
    /// <summary>
    /// The north positions mirror the south ones through the court centre, with both x and z
    /// negated.
    /// </summary>
    public static Vector3 southLeftServicePosition = new Vector3(-0.5f, 0.0f, -3.0f);
    public static Vector3 southRightServeicePosition = new Vector3(0.5f, 0.0f, -3.0f);
    public static Vector3 northLeftServicePosition = new Vector3(0.5f, 0.0f, 3.0f);
    public static Vector3 northRightServeicePosition = new Vector3(-0.5f, 0.0f, 3.0f);
    #endregion

    #region serve spawn positions
    /// <summary>
    /// The two spawn points sit the same distance from z = 0, one on each side.
    /// </summary>
    public static Vector3 poSpawnPos = new Vector3(0.0f, 0.0f, 3.0f);
    public static Vector3 neSpawnPos = new Vector3(0.0f, 0.0f, -3.0f);
    #endregion

    #region object default position
    public static Vector3 objDefaultPosition = new Vector3(999.0f, 999.0f, 999.0f);
    #endregion

    #region default height on the net
    public static float jumpHeight = 3.0f;
    public static float overheadHighHeight = 2.8f;
    public static float overheadLowHeight = 2.0f;
    public static float normalHeight = 1.6f;
    public static float nearGroundHeight = 0.8f;
    #endregion

    #region Event trigger percentage
    /// <summary>
    /// Chances are fractions of 1, ordered from the super shot at 1.0 down to the net shot at 0.1.
    /// </summary>
    public static float superShot = 1.0f;

    public static float jumpSmash = 0.8f;
    public static float normalSmash = 0.7f;

    public static float defensiveClear = 0.5f;
    public static float offensiveClear = 0.4f;

    public static float driveShot = 0.3f;

    public static float dropShot = 0.2f;
    public static float netShot = 0.1f;
    #endregion

    #region Notification AI Dialogs
    public static float callForRest = 10.0f;
    public static float halfGame = 12.0f;
    public static float endGame1 = 12.0f;
    public static float endGame2 = 15.0f;
    public static float lose = 20.0f;

    public static float smash = 10.0f;
    public static float excellent = 10.0f;
    public static float good = 6.0f;
    public static float poor = 2.0f;
    #endregion

    #region smash attack
    public static int maxSmashOffence = 200;
    public static int minSmashOffence = 50;
    #endregion
}
