/*
 * Chooses how the AI returns each shot. The incoming ball's z distance is sorted into a HitRange
 * band, a target band is drawn at random for attack or defend mode, that band becomes a ball
 * movement type, and a landing point is rolled from AIData ranges. A normal shot needs
 * SetNextAIBallData, then GetNextAIBallType, then GetNextAIBallTargetPosition with isHit true. A
 * deliberate mistake uses SetMistakeAIBallData and then GetNextAIBallTargetPosition with isHit
 * false. The chosen bands, mode and type are kept in fields between these calls. Ball types and x
 * positions come from the AIComboController on the same GameObject whenever the AI attacks or a
 * combo is running.
 */
using UnityEngine;

public class AIBallController : MonoBehaviour
{
    protected AreaCheckerController areaCheckerController;
    /// <summary>
    /// Smash permission from the last SetNextAIBallData call. GetBallType passes it to the combo
    /// controller, where it selects the smash trick or forces a combo break.
    /// </summary>
    private bool isSmashEnable = false;

    /// <summary>
    /// Percent chance, from 0 to 100, that GetRandomHitMode returns ATTACK. At 100 the roll always
    /// passes, because Random.value never exceeds 1.
    /// </summary>
    protected float attackPercentage = 100;
	/// <summary>
	/// Band of the ball being returned. It is kept so GetBallType can choose an underarm clear and
	/// so the combo controller receives it.
	/// </summary>
	protected HitRange incomingHitRange = HitRange.CENTER;
	protected HitRange nextHitRange = HitRange.CENTER;
    protected HitMode nextHitMode = HitMode.DEFEND;
    /// <summary>
    /// Cached by GetNextAIBallType. The NET and OUT mistake positions reuse it, so they follow the
    /// type chosen for the last normal shot.
    /// </summary>
    protected Ball.MovementType nextBallType = Ball.MovementType.Drive;
    protected Vector3 nextBallPos = Vector3.zero;

    /// <summary>
    /// Set only by SetupMistakeData and read by the isHit false branch of
    /// GetNextAIBallTargetPosition.
    /// </summary>
    protected OutMode nextOutMode = OutMode.OUT;
    protected HitRange nextOutRange = HitRange.CENTER;

    protected AIComboController comboAI;

    void Start()
    {
        // GetBallType and GetNextHitPosition both dereference comboAI, so an AIComboController
        // must be on the same GameObject before any shot is requested.
        comboAI = GetComponent<AIComboController>();
    }

	/// <summary>
	/// The attack flag maps straight to the mode, so the band draw depends only on the incoming
	/// band, that mode and one random roll.
	/// </summary>
	public void SetNextAIBallData(Vector3 _incomingPos, bool _canAttack = true, bool _canSmash = false)
	{
        isSmashEnable = _canSmash;

        nextHitMode = GetHitMode(_canAttack);

		// AIData.playerSide acts as a sign on the absolute z distance before the band lookup.
		incomingHitRange = GetHitRangeByPosition(_incomingPos, AIData.playerSide);
		
        nextHitRange = GetNextHitRangeForAI(incomingHitRange, nextHitMode);
		
	}

    /// <summary>
    /// Sets both the out mode and nextHitRange, so a later GetMistakeBallType returns the band
    /// chosen for the mistake.
    /// </summary>
    public void SetMistakeAIBallData(Vector3 _incomingPos)
    {
        incomingHitRange = GetHitRangeByPosition(_incomingPos, AIData.playerSide);
        SetupMistakeData(incomingHitRange);
    }

    /// <summary>
    /// Each call also advances the combo controller's state, so make it once per shot, after
    /// SetNextAIBallData.
    /// </summary>
    public Ball.MovementType GetNextAIBallType()
    {
        nextBallType = GetBallType(nextHitRange, incomingHitRange);
        return nextBallType;
    }

    public Vector3 GetNextAIBallTargetPosition(bool _isHit, Ball.MovementType _nextBallType)
    {
        if (_isHit)
        {
            nextBallPos = GetNextHitPosition(_nextBallType);
        }
        else 
        {
            nextBallPos = GetMistakeBallPosition(nextOutMode);
        }
        return nextBallPos;
    }

    /// <summary>
    /// A ball is in only when |x| is within maxSingleSideDistance and z is at least backRange. For
    /// example, x equal to maxSingleSideDistance with z equal to backRange counts as in, while any
    /// larger |x| is out whatever z is.
    /// </summary>
    public bool CheckIsPlayerBallOut(Vector3 _incomingPos)
    {
        bool _isOut = false;
        float _inX = _incomingPos.x;
        float _inZ = _incomingPos.z;
        if (_inX >= -AIData.maxSingleSideDistance && _inX <= AIData.maxSingleSideDistance)
        {
            if (_inZ >= AIData.backRange)
            {                
                _isOut = false;
            }
            else
            {
                _isOut = true;
            }
        }
        else
        {
            _isOut = true;
        }

        return _isOut;
    }

    protected HitMode GetHitMode(bool _canAttack)
    {
        bool value = true;
        HitMode returnValue = HitMode.DEFEND;
        switch (_canAttack)
        {
            case false:
                returnValue = HitMode.DEFEND;
                break;
            case true:
                returnValue = HitMode.ATTACK;
                break;
        }

        return returnValue;
    }

    /// <summary>
    /// Unlike GetHitMode, this draws the mode from attackPercentage instead of taking it from the
    /// caller.
    /// </summary>
    public HitMode GetRandomHitMode()
    {
        HitMode _hitMode = HitMode.DEFEND;
        bool _result = GetPercentageResult(attackPercentage);
        if (_result)
        {
            _hitMode = HitMode.ATTACK;
        }
        else
        {
            _hitMode = HitMode.DEFEND;
        }

        return _hitMode;
    }

    /// <summary>
    /// Bands are contiguous and include their upper limit along the signed distance: 0 to
    /// frontRange is FRONT, then FRONT_BACK, CENTER_FRONT, CENTER and CENTER_BACK up to their own
    /// limits, and anything past centerBackRange is BACK. If sideSigning is negative, the product
    /// is negative for any nonzero z, no branch matches, and the result stays CENTER.
    /// </summary>
    protected HitRange GetHitRangeByPosition(Vector3 _targetPos, float sideSigning)
    {
        float _posZ = Mathf.Abs(_targetPos.z) * sideSigning;
        HitRange _returnValue = HitRange.CENTER;

        if (_posZ >= 0 && _posZ <= AIData.frontRange)
        {
            _returnValue = HitRange.FRONT;
        }
        else if (_posZ > AIData.frontRange && _posZ <= AIData.frontBackRange)
        {
            _returnValue = HitRange.FRONT_BACK;
        }
        else if (_posZ > AIData.frontBackRange && _posZ <= AIData.centerFrontRange)
        {
            _returnValue = HitRange.CENTER_FRONT;
        }
        else if (_posZ > AIData.centerFrontRange && _posZ <= AIData.centerRange)
        {
            _returnValue = HitRange.CENTER;
        }
        else if (_posZ > AIData.centerRange && _posZ <= AIData.centerBackRange)
        {
            _returnValue = HitRange.CENTER_BACK;
        }
        else if (_posZ > AIData.centerBackRange)
        {
            _returnValue = HitRange.BACK;
        }

        return _returnValue;
    }

	public HitRange GetNextHitRangeForAI(HitRange _incomingHitRange, HitMode _hitMode)
	{
        HitRange _returnHitRange = HitRange.CENTER;
        // Integer Random.Range excludes its maximum, so this yields 1, 2 or 3. Two-way splits that
        // test for an even value give the first band one chance in three.
        int _randomValue = Random.Range(1, 4);

        // In attack mode a FRONT ball goes to FRONT on a 2 and to BACK on a 1 or 3. A BACK ball
        // goes to FRONT_BACK on a 2 and to CENTER_FRONT otherwise.
        if (_hitMode == HitMode.ATTACK)
        {
            switch (_incomingHitRange)
            {
                case HitRange.FRONT:
                    if (_randomValue % 2 == 0)
                    {
                        _returnHitRange = HitRange.FRONT;
                    }
                    else
                    {
                        _returnHitRange = HitRange.BACK;
                    }
                    break;
                case HitRange.FRONT_BACK:
                    if (_randomValue == 1)
                    {
                        _returnHitRange = HitRange.FRONT;
                    }
                    else if (_randomValue == 2)
                    {
                        _returnHitRange = HitRange.FRONT_BACK;
                    }
                    else
                    {
                        _returnHitRange = HitRange.BACK;
                    }
                    break;
                case HitRange.CENTER_FRONT:
                case HitRange.CENTER:
                    if (_randomValue == 1)
                    {
                        _returnHitRange = HitRange.CENTER;
                    }
                    else if (_randomValue == 2)
                    {
                        _returnHitRange = HitRange.CENTER_BACK;
                    }
                    else if (_randomValue == 3)
                    {
                        _returnHitRange = HitRange.FRONT_BACK;
                    }
                    break;
                case HitRange.CENTER_BACK:
                    if (_randomValue == 1)
                    {
                        _returnHitRange = HitRange.CENTER_FRONT;
                    }
                    else if (_randomValue == 2)
                    {
                        _returnHitRange = HitRange.CENTER_BACK;
                    }
                    else if (_randomValue == 3)
                    {
                        _returnHitRange = HitRange.FRONT_BACK;
                    }
                    break;
                case HitRange.BACK:
                    if (_randomValue % 2 == 0)
                    {
                        _returnHitRange = HitRange.FRONT_BACK;
                    }
                    else
                    {
                        _returnHitRange = HitRange.CENTER_FRONT;
                    }
                    break;
            }
        }
        else if (_hitMode == HitMode.DEFEND)
        {
            // Defending keeps the reply deeper. FRONT_BACK can become CENTER, and CENTER_BACK and
            // BACK balls both go to CENTER on a 2 or to BACK otherwise.
            switch (_incomingHitRange)
            {
                case HitRange.FRONT:
                    if (_randomValue % 2 == 0)
                    {
                        _returnHitRange = HitRange.FRONT;
                    }
                    else
                    {
                        _returnHitRange = HitRange.BACK;
                    }
                    break;
                case HitRange.FRONT_BACK:
                    if (_randomValue == 1)
                    {
                        _returnHitRange = HitRange.FRONT;
                    }
                    else if (_randomValue == 2)
                    {
                        _returnHitRange = HitRange.CENTER;
                    }
                    else
                    {
                        _returnHitRange = HitRange.BACK;
                    }
                    break;
				case HitRange.CENTER_FRONT:
                case HitRange.CENTER:
                    if (_randomValue == 1)
                    {
                        _returnHitRange = HitRange.CENTER;
                    }
                    else if (_randomValue == 2)
                    {
                        _returnHitRange = HitRange.CENTER_BACK;
                    }
                    else
                    {
                        _returnHitRange = HitRange.BACK;
                    }
                    break;
                case HitRange.CENTER_BACK:
                case HitRange.BACK:
                    if (_randomValue % 2 == 0)
                    {
                        _returnHitRange = HitRange.CENTER;
                    }
                    else
                    {
                        _returnHitRange = HitRange.BACK;
                    }
                    break;
            }
        }
        return _returnHitRange;
	}

    /// <summary>
    /// Tells the combo controller the current mode first, because its combo-break rules read that
    /// mode. A defending AI with no running combo maps the band straight to a shot and resets the
    /// combo. Otherwise the combo controller picks the type and moves its step forward.
    /// </summary>
    protected Ball.MovementType GetBallType(HitRange _hitRange, HitRange _incomingHitRange)
    {
        Ball.MovementType _ballType = Ball.MovementType.Drive;
        int _randomValue = Random.Range(1, 3);

        comboAI.SetHitMode(nextHitMode);

        if (nextHitMode == HitMode.DEFEND)
        {
            if (!comboAI.GetIsComboing())
            {
                switch (_hitRange)
                {
                    case HitRange.FRONT:
                    case HitRange.FRONT_BACK:
                        _ballType = Ball.MovementType.Net;
                        break;
                    case HitRange.CENTER:
                    case HitRange.CENTER_FRONT:
                        _ballType = Ball.MovementType.Drive;
                        break;
                    case HitRange.CENTER_BACK:
                    case HitRange.BACK:
                        // A deep reply to a ball taken near the front becomes an underarm clear;
                        // any other deep reply is an ordinary clear.
                        if (_incomingHitRange == HitRange.FRONT_BACK || _incomingHitRange == HitRange.FRONT)
                        {
                            _ballType = Ball.MovementType.UnderarmClear;
                        }
                        else
                        {
                            _ballType = Ball.MovementType.Clear;
                        }
                        break;
                }
                // Resetting here also sets the controller's comboEnd flag, so the first combo shot
                // after a defended exchange comes back as a Drive.
                comboAI.ResetCombo();                
            }
            else
            {
                _ballType = comboAI.SetBallType(_hitRange, _incomingHitRange, isSmashEnable);
            }            
        }
        else 
        {
            _ballType = comboAI.SetBallType(_hitRange, _incomingHitRange, isSmashEnable);            
        }

        return _ballType;
    }

    public Ball.MovementType GetPracticeBallType()
    {
        return Ball.MovementType.Drive;
    }

    /// <summary>
    /// Smash types draw depth from the smash range, and the other listed types from their own
    /// ranges; any type not matched leaves depth at 0. Width comes from the running combo's side
    /// pattern, or uniformly from ±maxSideDistance when no combo is active.
    /// </summary>
    public Vector3 GetNextHitPosition(Ball.MovementType _ballType)
    {
        float _posZ = 0;
        float _posX = 0;
        
        if (_ballType == Ball.MovementType.BackSmash || _ballType == Ball.MovementType.Smash)
        {
            _posZ = GetRandomValue(AIData.minSmashDistance, AIData.maxSmashDistance);
        }
        else 
        {
            switch (_ballType)
            {
                case Ball.MovementType.Net:
                    _posZ = GetRandomValue(AIData.minNetBallRange, AIData.maxNetBallRange);
                    break;
                case Ball.MovementType.DropShot:
                    _posZ = GetRandomValue(AIData.minDropShotRange, AIData.maxDropShotRange);
                    break;
                case Ball.MovementType.Drive:
                    _posZ = GetRandomValue(AIData.minDriveShotRange, AIData.maxDriveShotRange);
                    break;
                case Ball.MovementType.UnderarmClear:
                case Ball.MovementType.Clear:
                    _posZ = GetRandomValue(AIData.minClearShotRange, AIData.maxClearShotRange);
                    break;            
            }
        }

        // SetPositionX flips the combo controller's side flag on some steps, so each extra call
        // here shifts the side used by later shots.
        if (comboAI.GetIsComboing())
        {
            _posX = comboAI.SetPositionX();
        }
        else 
        {
            _posX = GetRandomValue(-AIData.maxSideDistance, AIData.maxSideDistance);
        }

        // Depth is drawn as a positive distance and negated, so hit targets lie on the negative z
        // side, with y fixed at 0.
        return new Vector3(_posX, 0, -_posZ);
    }
    
    /// <summary>
    /// Random.value is tested against netBall first and then against outBall, so outBall only takes
    /// effect for rolls above netBall. _network is 0, 1 or 2, so the later two-way splits pick BACK
    /// two times in three.
    /// </summary>
    protected void SetupMistakeData(HitRange _incomingHitRange)
    {
        OutMode _mode = OutMode.OUT ;
        float _randomValue = Random.value;
        int _network = Random.Range(0, 3);
        switch (_incomingHitRange)
        {
            case HitRange.FRONT:
                if (_randomValue <= AIData.netBall)
                {
                    nextOutMode = OutMode.NET;
                    nextHitRange = HitRange.FRONT;
                }
                else
                {
                    nextOutMode = OutMode.OUT;
                    nextHitRange = HitRange.CENTER;
                }
                break;
            case HitRange.CENTER:
                if (_randomValue <= AIData.netBall)
                {
                    nextOutMode = OutMode.NET;
                    nextHitRange = HitRange.CENTER_FRONT;
                }
                else if (_randomValue <= AIData.outBall)
                {
                    nextOutMode = OutMode.OUT;
                    nextHitRange = HitRange.BACK;
                }
                else
                {
                    nextOutMode = OutMode.OUT;
                    if (_network <= 1)
                    {
                        nextHitRange = HitRange.BACK;
                    }
                    else
                    {
                        nextHitRange = HitRange.CENTER;
                    }
                }
                break;
            case HitRange.BACK:
                if (_randomValue <= AIData.netBall)
                {
                    nextOutMode = OutMode.NET;
                    nextHitRange = HitRange.CENTER_FRONT;
                }
                else
                {
                    // NONE makes GetMistakeBallPosition fall back to an ordinary Drive target.
                    nextOutMode = OutMode.NONE;
                    if (_network <= 1)
                    {
                        nextHitRange = HitRange.BACK;
                    }
                    else
                    {
                        nextHitRange = HitRange.CENTER;
                    }
                }
                break;
            // FRONT_BACK, CENTER_FRONT and CENTER_BACK incoming balls always become an out ball
            // with the CENTER band.
            default:
                nextOutMode = OutMode.OUT;
                nextHitRange = HitRange.CENTER;
                break;

        }        
    }

    public HitRange GetMistakeBallType()
    {
        return nextHitRange;
    }

    /// <summary>
    /// MISS targets the origin. NET aims at the normal target for the cached nextBallType, and NONE
    /// aims at a Drive target.
    /// </summary>
    public Vector3 GetMistakeBallPosition(OutMode _outMode)
    {
        
        Vector3 _targetPos = Vector3.zero;

        switch (_outMode)
        {
            case OutMode.MISS:
                _targetPos = Vector3.zero;
                break;
            case OutMode.NET:
                _targetPos = GetNextHitPosition(nextBallType);
                break;
            case OutMode.OUT:
                _targetPos = GetOutBallPosition();
                break;
            case OutMode.NONE:
                _targetPos = GetNextHitPosition(Ball.MovementType.Drive);
                break;
        }

        return _targetPos;
    }

    /// <summary>
    /// Keeps the depth of a normal target for nextBallType but moves x past the side limit on the
    /// side it fell. For example, a rolled x of -1.2 becomes -(maxSideDistance + outOfBoundRange),
    /// and an x of 0 goes to the positive side.
    /// </summary>
    protected Vector3 GetOutBallPosition()
    {
        Vector3 _pos = GetNextHitPosition(nextBallType);

        if (_pos.x < 0)
        {
            _pos = new Vector3(-AIData.maxSideDistance - AIData.outOfBoundRange, _pos.y, _pos.z);
        }
        else if (_pos.x >= 0)
        {
            _pos = new Vector3(AIData.maxSideDistance + AIData.outOfBoundRange, _pos.y, _pos.z);
        }
        return _pos;
    }

    public OutMode GetMistakeBallMode()
    {
        return nextOutMode;
    }

    /// <summary>
    /// x depends on the serve side and on whether the serve is meant to land in, while depth is
    /// drawn from minSingleServeZ to maxSingleServeZ in every case. Unlike hit targets, z is not
    /// negated here.
    /// </summary>
    public Vector3 GetServePosition(ServeSide _currentPos, bool isServeIn = true)
    {
        // serve_from is left, ball target is right
        // serve_from is right, ball target is left
        float _posX = 0f;
        float _posZ = 0f;
        if (isServeIn)
        {
            switch (_currentPos)
            {                
                case ServeSide.LEFT:
                    _posX = GetRandomValue(AIData.minSingleServeX, AIData.maxSingleServeX);
                    break;
                case ServeSide.RIGHT:
                    _posX = GetRandomValue(-AIData.maxSingleServeX, AIData.minSingleServeX);
                    break;            
            }            
        }
        else 
        {
            switch (_currentPos)
            {                
                case ServeSide.LEFT:
                    _posX = GetRandomValue(-AIData.maxMistakeServeX, AIData.minMistakeServeX);
                    break;
                case ServeSide.RIGHT:
                    _posX = GetRandomValue(AIData.minMistakeServeX, AIData.maxMistakeServeX);
                    break;
            }
        }
        _posZ = GetRandomValue(AIData.minSingleServeZ, AIData.maxSingleServeZ);

        return new Vector3(_posX, 0f, _posZ);
    }

    /// <summary>
    /// The percentage is scaled to 0..1 and compared with a roll that includes both ends. For
    /// example, 30 gives 0.3, so rolls up to 0.3 return true, and 0 returns true only on a roll of
    /// exactly 0.
    /// </summary>
    public bool GetPercentageResult(float _percentage)
    {
        float _per = _percentage / 100;
        float _value = Random.value;

        if (_value <= _per)
        {
            return true;
        }

        return false;
      
    }
    
    /// <summary>
    /// The float overload of Random.Range includes both ends.
    /// </summary>
    protected float GetRandomValue(float _min, float _max)
    {
        return Random.Range(_min, _max);
    }    
}
