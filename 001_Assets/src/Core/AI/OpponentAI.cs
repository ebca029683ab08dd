/*
 * Drives the computer opponent's shots and serves. An incoming shot passes from
 * OpponentHitShuttlecock to StartResponseDelay, which picks a delay and starts the ResponseDelay
 * coroutine. After the wait the coroutine checks reach, rolls stat-based decisions in
 * SetAIDecisionDataByStat, primes aiBallController and plays a hit, smash or mistake animation.
 * HitShuttlecock picks the next shot type and target from the isHitEnable left by the last
 * decision, mirrors the target when positionSign is -1 and launches the shuttlecock. Serving runs
 * separately: StartServeTimer counts down in Update to the serve animation, and AIServeShuttlecock
 * picks the serve target and type.
 */
using UnityEngine;
using System.Collections;

public class OpponentAI : AIController
{
    //private variables
    private AIBallController aiBallController;      //access the ball controller in determining AI hitting way
    /// <summary>
    /// The combo state decides whether an allowed smash is actually played; see the checkSmash
    /// logic in ResponseDelay.
    /// </summary>
    private AIComboController comboAI;

	private float currentServeDelay;
    
	private bool isServeCountStart;						//if serve timer is turn on or off
    private bool isShuttlecockHit;                  //check if the shuttlecock is hit by the player
    private bool isSmashEnable;                     //allow the AI to hit the smash
    private bool isAttackEnable;                    //allow the AI to hit the attack
    private bool isDefenseEnable;                   //allow the AI to hit the defense
    private bool isSuperShotEnable;                 //allow the AI to hit the super shot

    private Vector3 ballPosition;                   //vector of ball incoming position      
    private HitRange currentHitRange;               //current ball's hit range
    private OutMode currentOutMode;                 //current AI ball status (Hit or miss)

	#region Event Timer
    /// <summary>
    /// Serve countdown state, advanced in Update only while isTimerRun is set.
    /// </summary>
    private float timerCount = 0.0f;
    private float endTimerCount = 0.0f;
    private bool isTimerRun = false;

    private float responseDelayTime = 0.0f;
    #endregion

    private float totalServeDelay = 2.0f;

    private bool isBallIn = true;

    private Ball.MovementType incomingballType = Ball.MovementType.Drive;               //AI incomign ball type
    private Ball.MovementType ballType = Ball.MovementType.Drive;                       //AI surely ball type

	private float hitPercentage = 90.0f;            				//normal hit chance

	/// <summary>
	/// Multiplies every non-smash response delay. For example, the slow setting's 1.2 turns a 0.5
	/// second delay into 0.6 seconds.
	/// </summary>
	private float responsePercentage = 1.0f;

    private void Awake()
    {
		base.Awake();
        // Both components are looked up on the same scene object by its path.
        aiBallController = GameObject.Find("Scripts/AIBallController").GetComponent<AIBallController>();
        comboAI = GameObject.Find("Scripts/AIBallController").GetComponent<AIComboController>();
    }

    // Use this for initialization
    private void Start()
    {
        base.Start();
        // Reads the ball speed setting once at startup. A later change in settings has no effect
        // until Start runs again.
        SetAIResponseSetting();
    }

    // Update is called once per frame
    private void Update()
    {
        base.Update();
        if (isTimerRun)
        {
            timerCount += Time.deltaTime;
            // When the countdown reaches its end, it stops and plays the low serve animation once.
            if (timerCount >= endTimerCount)
            {
                isTimerRun = false;
				characterAnimator.PlayServeLow();
            }
        }
    }

	private void SetAIResponseSetting()
	{
		int tmpResult = SettingManager.Instance.GetSettingValue(SETTING_TYPE.BALL_SPEED);
		// Slow gives the AI longer delays (1.2), fast gives shorter ones (0.8), and normal or any
		// unknown value keeps 1.0.
		switch(tmpResult)
		{
		case 0: //slow
			responsePercentage = 1.2f;
			break;
		case 1: //normal
			responsePercentage = 1.0f;
			break;
		case 2: //fast
			responsePercentage = 0.8f;
			break;
		default:
			responsePercentage = 1.0f;
			break;
		}
	}


	public void OpponentHitShuttlecock(Vector3 _incomingPos, Ball.MovementType _ballType, CharacterData _charData = null, CharacterData _playerData = null)
	{
		StartResponseDelay(_incomingPos, _ballType, _charData, _playerData);
	}


    #region in-game AI hitting method [new]
	private void HitMistakeBall(Vector3 _incomingPos, OutMode _mode = OutMode.NONE)
    {
        // Without an explicit mode, aiBallController prepares the mistake ball and reports which
        // mode it chose.
        if (_mode == OutMode.NONE)
        {
            aiBallController.SetMistakeAIBallData(_incomingPos);
            currentOutMode = aiBallController.GetMistakeBallMode();
        }
        else
        {
            currentOutMode = _mode;
        }

        // A net mistake sets the touch-net offset before the animation plays. Both modes then play
        // the same hit animation.
        if (currentOutMode == OutMode.NET)
        {
            ballController.TouchNetOffset = AIData.netBallOffset;
            PlayHitAnimation();
        }
        else
        {
            PlayHitAnimation();
        }
    }
   
    public void HitShuttlecock()
    {
        //Normal hit way
		ballController.TouchNetOffset = Random.Range(AIData.normalBallOffset, AIData.normalBallMaxOffset);
        // The type is picked first because the target lookup depends on it. isHitEnable is the
        // accuracy result from the last decision roll.
        ballType = aiBallController.GetNextAIBallType();
        ballPosition = aiBallController.GetNextAIBallTargetPosition(isHitEnable, ballType);

        CheckAndConvertPosition();
        SetShuttlecockFly(ballType, ballPosition);
    }

    private void CheckAndConvertPosition()
    {
        // positionSign is only set through Init, whose default is -1. If Init is never called, the
        // field stays 0 and no mirroring happens.
        if(positionSign == -1)
        {
            ballPosition = ConvertAIHitPosition(ballPosition);
        }
    }
    private Vector3 ConvertAIHitPosition(Vector3 _targetPos)
    {
        // Flips the target to the other half of the court and drops its height. For example, (1.2,
        // 0.5, 4.0) becomes (1.2, 0, -4.0).
        Vector3 temp = new Vector3(_targetPos.x, 0.0f, -_targetPos.z);
        return temp;
    }

    #endregion

    #region serve method
    public void AIServeShuttlecock(ServeSide _servePos, CharacterData _charData = null)
    {
        if (_charData != null)
        {
            // The serve roll uses base Accuracy only, while the rally rolls add AffectedAccuracy.
            bool accuracyResult = AIStatController.GetAccuracyResultByStat(_charData.Accuracy);
            ballPosition = aiBallController.GetServePosition(_servePos, accuracyResult);
        }
        else
        {
            ballPosition = aiBallController.GetServePosition(_servePos);  
        }
        
        //check for the fly height, decide which movement to use
        if (ballPosition.z < -4.0f)
        {
            ballType = Ball.MovementType.Clear;
        }
        else
        {
            ballType = Ball.MovementType.Drive;
        }

        CheckAndConvertPosition();
        SetShuttlecockFly(ballType, ballPosition);
    }
	
	public void StartServeTimer(float _timer = 0.0f)
	{
        isTimerRun = true;
		// Restarts the countdown from zero, so calling this again during a countdown replaces the
		// old timer.
		ResetServeTimer(_timer);
	}

    private void ResetServeTimer(float _timer = 0.0f)
	{
		timerCount = 0.0f;
		// A time of 0 means "pick one": a random delay between 1.0 and 1.2 seconds.
		endTimerCount = (_timer == 0.0f)? Random.Range(AIData.minServeTimer, AIData.maxServeTimer) : _timer;
	}
	#endregion

    private void SetAIDecisionDataByStat(CharacterData _charData, CharacterData _playerData, Vector3 _incomingPos, Ball.MovementType _incomingBallType)
    {
        incomingballType = _incomingBallType;
        // Holds CheckOutSide's raw result, which the branches below read.
        isBallIn = areaCheckerController.CheckOutSide(_incomingPos);

        // These are three independent rolls, each on the stat plus its in-game modifier.
        isDefenseEnable = AIStatController.GetDefenceResultByStat(_charData.Defense + _charData.AffectedDefense);
        isHitEnable = AIStatController.GetAccuracyResultByStat(_charData.Accuracy + _charData.AffectedAccuracy);
        isAttackEnable = AIStatController.GetAttackResultByStat(_charData.Offense + _charData.AffectedOffense);

        // A smash needs the animator to allow it and then a second offense roll. Offense 60 gives
        // a 60% chance once allowed.
        isSmashEnable = CheckSmashEnable();
        if (isSmashEnable)
        {
            isSmashEnable = AIStatController.GetSmashAttackResult(_charData.Offense + _charData.AffectedOffense);
        }

        // Against a smash, hitting back depends on the attack-versus-defense contest instead of
        // the accuracy roll, and attacking is turned off.
        if (incomingballType == Ball.MovementType.BackSmash || incomingballType == Ball.MovementType.Smash)
        {
            isHitEnable = AIStatController.GetDefenseResult(_playerData.Offense + _charData.AffectedOffense, _charData.Defense + _charData.AffectedDefense);
            isAttackEnable = false;
        }
        else if (!isBallIn)
        {
            // In this branch the defense roll is inverted: a failed roll enables defense and a
            // passed roll disables it.
            if (!isDefenseEnable)
            {
                isDefenseEnable = true;
            }
            else
            {
                isDefenseEnable = false;
            }
        }
        else 
        {
            // In the remaining case defense is always enabled, whatever the roll was.
            isDefenseEnable = true;
        }
    }

    public bool GetSuperShotByStat(CharacterData _charData)
    {
        // This is a fresh offense roll, independent of the isAttackEnable decision.
        return AIStatController.GetAttackResultByStat(_charData.Offense + _charData.AffectedOffense);
    }

    #region AI simulation delay


    #region Response system for mistakes, defense and offensive system

    private void StartResponseDelay(Vector3 _incomingPos, Ball.MovementType _ballType, CharacterData _charData = null, CharacterData _playerData = null)
    {

        // Smashes get no reaction delay, so the decision runs after a zero-second wait.
        if (_ballType == Ball.MovementType.Smash || _ballType == Ball.MovementType.BackSmash)
        {
            responseDelayTime = 0.0f;
        }
        else
        {
            // A passed accuracy roll picks the short delay range and a failed one the long range;
            // both are scaled by responsePercentage.
            if (AIStatController.GetAccuracyResultByStat(_charData.Accuracy + _charData.AffectedAccuracy))
            {
				responseDelayTime = Random.Range(AIData.minResponseTime, AIData.maxNormalResponseTime) * responsePercentage;
            }
            else
            {
				responseDelayTime = Random.Range(AIData.maxNormalResponseTime, AIData.maxResponseTime) * responsePercentage;
            }
        }

        // The decision waits for the coroutine, so values read afterward, such as reach, reflect
        // the state at the end of the delay.
        StartCoroutine(ResponseDelay(responseDelayTime, _incomingPos, _ballType, _charData, _playerData));
    }

    private IEnumerator ResponseDelay(float _delayTime, Vector3 _incomingPos, Ball.MovementType _ballType, CharacterData _charData, CharacterData _playerData)
    {
        yield return new WaitForSeconds(_delayTime);
        // Reach is checked only after the wait, so where the character stands when the delay ends
        // decides hit or miss.
        if (CheckReachableHit())
        {
            SetAIDecisionDataByStat(_charData, _playerData, _incomingPos, _ballType);
            // When defense ends up disabled, neither a hit nor a miss animation plays here.
            if (isDefenseEnable)
            {
                if (isHitEnable)
                {
                    aiBallController.SetNextAIBallData(_incomingPos, isAttackEnable, isSmashEnable);
                    // The smash animation plays only when attack and smash are both enabled and
                    // the combo has not ended. In every other case a normal hit plays.
                    bool checkSmash = comboAI.GetComboEnd();
                    if(isAttackEnable && isSmashEnable)
                    {
                        checkSmash = !checkSmash;
                    }
                    else
                    {
                        checkSmash = false;
                    }
                    PlayHitAnimation(checkSmash);
                }
                else
                {
                    // Either incoming type leads to a mistake ball whose mode aiBallController
                    // picks.
                    if (_ballType == Ball.MovementType.BackSmash || _ballType == Ball.MovementType.Smash)
                    {
                        HitMistakeBall(_incomingPos);
                    }
                    else
                    {
                        HitMistakeBall(_incomingPos);
                    }
                }
            }
        }
        else
        {
            // An unreachable shuttlecock plays the miss animation without any stat rolls.
            PlayMissAnimation();
        }
    }

    #endregion

    #endregion
    #region getter methods
    /// <summary>
    /// Ball AI target position
    /// </summary>
    /// <returns>vector3 target position on the court</returns>
    public Vector3 GetOpponentAIHitPosition()
    {
        // This is the target from the last serve or hit, after any mirroring.
        return ballPosition;
    }
    /// <summary>
    /// Get the next ball type to be determine the AI animation type
    /// </summary>
    /// <returns>hit type of the shuttlecock</returns>
    public Ball.MovementType GetOpponentAIBallType()
    {
        return ballType;
    }

    public HitRange GetOpponentAIHitRange()
    {
        return currentHitRange;
    }
    #endregion
}
