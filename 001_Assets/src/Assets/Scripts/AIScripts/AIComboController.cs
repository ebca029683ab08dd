/*
 * Runs the AI's attack combos: a trick (ComboA to ComboD) with a step counter and a step limit, a
 * ball type chosen per step, and a lateral target x that alternates sides from step to step.
 * AIBallController calls SetHitMode, then SetBallType, which may start a trick, advances the step
 * and reads the per-step table. When a combo is active it then calls SetPositionX to place the
 * shot. All state lives in public fields that persist between shots. When the chosen band or the
 * smash permission does not fit the current step, ComboBreak either switches to the band's own
 * trick at step 1 or ends the combo.
 */
using UnityEngine;

public class AIComboController : MonoBehaviour {

    /// <summary>
    /// Active trick, NONE after ResetCombo. Both the step tables and SetPositionX branch on it.
    /// </summary>
    public AITrick currentTrick;    
    /// <summary>
    /// Step within the trick. It is 0 right after a trick starts, becomes 1 once CheckCombo
    /// advances it in the same SetBallType call, and runs up to maxCombo.
    /// </summary>
    public int currentCombo = 0;    
    /// <summary>
    /// Step limit: 3 for ComboB and 4 for the other tricks. CheckCombo resets the combo on the call
    /// after the step reaches this value.
    /// </summary>
    public int maxCombo = 0;
    public bool isComboing = false;
    /// <summary>
    /// When set, the next SetBallType returns a Drive and clears it. ResetCombo and the closing
    /// step of each trick set it.
    /// </summary>
    public bool comboEnd = false;
    /// <summary>
    /// Side used by the next SetPositionX step that does not roll a fresh side. Most steps flip it
    /// after use, so the following shot crosses the court.
    /// </summary>
    public bool isLeft;
    /// <summary>
    /// Copied from AIBallController before each SetBallType. SetCurrentTrick starts tricks only in
    /// ATTACK mode, and in DEFEND mode ComboBreak only ends a combo without starting another.
    /// </summary>
    public HitMode hitMode;


    public void SetHitMode(HitMode _hitMode)
    {
        hitMode = _hitMode;
    }

    public void SetComboEnd(bool _comboEnd)
    {
        comboEnd = _comboEnd;
    }

    public bool GetIsComboing()
    {
        return isComboing;
    }

    public bool GetComboEnd()
    {
        return comboEnd;
    }

    /// <summary>
    /// Setting comboEnd here makes the next SetBallType return a Drive, so the first shot of a
    /// fresh combo after any reset is a Drive.
    /// </summary>
    public void ResetCombo()
    {
        currentTrick = AITrick.NONE;
        isComboing = false;
        comboEnd = true;
        maxCombo = 0;
        currentCombo = 0;
    }

    /// <summary>
    /// Runs after SetCurrentTrick, so a new trick moves from step 0 to step 1 in the same call.
    /// With maxCombo 4 the steps run from 1 to 4, and the fifth call finds currentCombo equal to
    /// maxCombo and resets instead. When no combo is active it resets on every call, which keeps
    /// comboEnd set.
    /// </summary>
    void CheckCombo()
    {
        if (isComboing)
        {
            if (currentCombo < maxCombo)
            {
                currentCombo++;
            }
            else
            {
                ResetCombo();
            }
        }
        else 
        {
            ResetCombo();
        }
    }

    /// <summary>
    /// Float range with both ends included, as in AIBallController.
    /// </summary>
    float GetRandomValue(float _min, float _max)
    {
        return Random.Range(_min, _max);
    }

    /// <summary>
    /// Float roll on [0, 100] with an inclusive cut-off at 50, so left comes up about half the
    /// time.
    /// </summary>
    bool CheckIsLeft()
    {
        float _value = GetRandomValue(0f, 100f);
        if (_value <= 50f)
        {            
            return true;
        }

        return false;        
    }

    /// <summary>
    /// Fixed bands that do not depend on AIData: left gives x in [-2.8, -2], and right gives x in
    /// [2, 2.8].
    /// </summary>
    float SetRandomPositionX(bool _isLeft)
    {
        float _x = 0f;

        if (_isLeft)
        {
            _x = GetRandomValue(-2.8f, -2f);
        }
        else 
        {
            _x = GetRandomValue(2f, 2.8f);
        }

        return _x;
    }

    /// <summary>
    /// Starts a trick only in ATTACK mode when none is running, so an active trick is never
    /// replaced here. Smash permission takes priority and starts ComboB with 3 steps. Otherwise the
    /// band picks ComboD for FRONT, ComboA for FRONT_BACK, CENTER and CENTER_FRONT, and ComboC for
    /// CENTER_BACK and BACK, each with 4 steps.
    /// </summary>
    void SetCurrentTrick(HitRange _hitRange, HitRange _incomingHitRange, bool _isSmashEnable)
    {
        if (hitMode == HitMode.ATTACK && !isComboing)
        {
            if (_isSmashEnable)
            {
                currentTrick = AITrick.ComboB;
                maxCombo = 3;
                currentCombo = 0;
                isComboing = true;
            }
            else 
            {
                switch (_hitRange)
                {
                    case HitRange.FRONT:
                        currentTrick = AITrick.ComboD;
                        maxCombo = 4;
                        currentCombo = 0;
                        isComboing = true;
                        break;
                    case HitRange.FRONT_BACK:
                    case HitRange.CENTER:
                    case HitRange.CENTER_FRONT:
                        currentTrick = AITrick.ComboA;
						maxCombo = 4;
                        currentCombo = 0;
                        isComboing = true;
                        break;
                    case HitRange.CENTER_BACK:
                    case HitRange.BACK:
                        currentTrick = AITrick.ComboC;
                        maxCombo = 4;
                        currentCombo = 0;
                        isComboing = true;
                        break;
                }
            }            
        }        
    }

    /// <summary>
    /// Starts a trick if allowed, advances the step, honours a pending comboEnd, and then reads the
    /// ball type from the trick and step. Example from a reset state, attacking at FRONT without
    /// smash: ComboD starts at step 0, CheckCombo makes it 1, and the comboEnd left by the reset
    /// returns a Drive. The next FRONT call reaches step 2 and returns Net.
    /// </summary>
    public Ball.MovementType SetBallType(HitRange _hitRange, HitRange _incomingHitRange, bool _isSmashEnable)
    {
        Ball.MovementType _ballType = Ball.MovementType.Drive;
        SetCurrentTrick(_hitRange, _incomingHitRange, _isSmashEnable);
        CheckCombo();

        // A closing step sets comboEnd as well. After ComboD step 4 returns Net, the next call
        // resets in CheckCombo, arrives here and returns a Drive, and a new trick can start only
        // on the call after that.
        if (comboEnd)
        {
            comboEnd = false;
            return _ballType;
        }

        // With no active combo the shot is a Drive.
        if (isComboing)
        {
            switch (currentTrick)
            {
                // ComboA is a run of Drives. Step 1 always drives; steps 2 to 4 drive only when
                // the band suits that step and smashing is not allowed, and otherwise break the
                // combo.
                case AITrick.ComboA:
                    switch (currentCombo)
                    {
                        case 1:
                            _ballType = Ball.MovementType.Drive;
                            break;
                        case 2:
                            switch (_hitRange)
                            {
                                case HitRange.FRONT_BACK:
                                case HitRange.CENTER:
								case HitRange.CENTER_FRONT:
                                    if (!_isSmashEnable)
                                    {                                        
                                        _ballType = Ball.MovementType.Drive;
                                    }
                                    else
                                    {
                                        _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    }
                                    break;
                                default:
                                    _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    break;
                            }
                            break;
                        case 3:
                            switch (_hitRange)
                            {
                                case HitRange.CENTER:
								case HitRange.CENTER_FRONT:
                                case HitRange.CENTER_BACK:
                                    if (!_isSmashEnable)
                                    {                                        
                                        _ballType = Ball.MovementType.Drive;                                        
                                    }
                                    else
                                    {
                                        _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    }
                                    break;
                                default:
                                    _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    break;
                            }
                            break;
                        // Reaching step 4 with a fitting band ends the trick by setting comboEnd.
                        case 4:
                            switch (_hitRange)
                            {
                                case HitRange.FRONT_BACK:
								case HitRange.CENTER_FRONT:
                                case HitRange.CENTER_BACK:
                                    if (!_isSmashEnable)
                                    {
                                        comboEnd = true;
                                        _ballType = Ball.MovementType.Drive;
                                    }
                                    else
                                    {
                                        _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    }
                                    break;
                                default:
                                    _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    break;
                            }
                            break;
                    }
                    break;

                // ComboB returns BackSmash for every band while smashing is allowed and ends on
                // step 3. Losing smash permission partway through breaks the combo instead.
                case AITrick.ComboB:
                    switch (currentCombo)
                    {
                        case 1:
                            if (_isSmashEnable)
                            {
                                switch (_hitRange)
                                {
                                    case HitRange.FRONT:
                                    case HitRange.FRONT_BACK:
                                        _ballType = Ball.MovementType.BackSmash;
                                        break;
                                    case HitRange.CENTER:
                                    case HitRange.CENTER_FRONT:
                                    case HitRange.CENTER_BACK:
                                    case HitRange.BACK:
                                        _ballType = Ball.MovementType.BackSmash;
                                        break;
                                }
                            }
                            else 
                            {
                                _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                            }
                            break;
                        case 2:
                            if (_isSmashEnable)
                            {
                                switch (_hitRange)
                                {
                                    case HitRange.FRONT:
                                    case HitRange.FRONT_BACK:
                                        _ballType = Ball.MovementType.BackSmash;
                                        break;
                                    case HitRange.CENTER:
                                    case HitRange.CENTER_FRONT:
                                    case HitRange.CENTER_BACK:
                                    case HitRange.BACK:
                                        _ballType = Ball.MovementType.BackSmash;
                                        break;
                                }
                            }
                            else
                            {
                                _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                            }
                            break;
                        case 3:
                            if (_isSmashEnable)
                            {
                                switch (_hitRange)
                                {
                                    case HitRange.FRONT:
                                    case HitRange.FRONT_BACK:
                                        _ballType = Ball.MovementType.BackSmash;
                                        comboEnd = true;
                                        break;
                                    case HitRange.CENTER:
                                    case HitRange.CENTER_FRONT:
                                    case HitRange.CENTER_BACK:
                                    case HitRange.BACK:
                                        _ballType = Ball.MovementType.BackSmash;
                                        comboEnd = true;
                                        break;
                                }
                            }
                            else
                            {
                                _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                            }
                            break;
                    }
                    break;

                // ComboC alternates. Odd steps are always Clear. Even steps give a DropShot at
                // CENTER_FRONT; for the deeper bands without smash, step 2 gives a Drive and step
                // 4 gives a closing Clear.
                case AITrick.ComboC:
                    switch (currentCombo)
                    {
                        case 1:
                            _ballType = Ball.MovementType.Clear;
                            break;
                        case 2:
                            switch (_hitRange)
                            {
                                case HitRange.CENTER_FRONT:
                                    _ballType = Ball.MovementType.DropShot;
                                    break;
                                case HitRange.CENTER:
								case HitRange.CENTER_BACK:
                                case HitRange.BACK:
                                    if (!_isSmashEnable)
                                    {                                        
                                        _ballType = Ball.MovementType.Drive;
                                    }
                                    else
                                    {
                                        _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    }
                                    break;
                                default:
                                    _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    break;
                            }
                            break;
                        case 3:
                            _ballType = Ball.MovementType.Clear;
                            break;
                        case 4:
                            switch (_hitRange)
                            {
                                case HitRange.CENTER_FRONT:
                                    _ballType = Ball.MovementType.DropShot;
                                    break;
                                case HitRange.CENTER:
								case HitRange.CENTER_BACK:
                                case HitRange.BACK:
                                    if (!_isSmashEnable)
                                    {
                                        comboEnd = true;
                                        _ballType = Ball.MovementType.Clear;
                                    }
                                    else
                                    {
                                        _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    }
                                    break;
                                default:
                                    _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                                    break;
                            }
                            break;
                    }
                    break;

                // ComboD is a run of Net shots. Step 1 always plays Net, later steps break the
                // combo if smashing becomes allowed, and step 4 closes it.
                case AITrick.ComboD:
                    switch (currentCombo)
                    {
                        case 1:
                            _ballType = Ball.MovementType.Net;
                            break;                        
                        case 2:
                            if (!_isSmashEnable)
                            {                                
                                _ballType = Ball.MovementType.Net;
                            }
                            else 
                            {
                                _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                            }
                            break;
                        case 3:
                            if (!_isSmashEnable)
                            {                                
                                _ballType = Ball.MovementType.Net;
                            }
                            else
                            {
                                _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                            }
                            break;
                        case 4:
                            if (!_isSmashEnable)
                            {                                
                                _ballType = Ball.MovementType.Net;
                                comboEnd = true;
                            }
                            else
                            {
                                _ballType = ComboBreak(_ballType, _hitRange, _incomingHitRange, _isSmashEnable);
                            }
                            break;
                    }
                    break;
                default:
                    _ballType = Ball.MovementType.Drive;
                    break;
            }
        }
        else
        {
            _ballType = Ball.MovementType.Drive;
        }
        return _ballType;
    }

    /// <summary>
    /// Receives the caller's current type, which is still Drive at every call site. In DEFEND mode
    /// it only clears isComboing, so the Drive is returned and the trick and step stay as they
    /// were. Otherwise it switches to the band's own trick at step 1 with that trick's opening
    /// shot, or resets the combo with a closing shot if that trick is already running. With
    /// smashing allowed, a running ComboB resets with a Drive, and any other trick switches to
    /// ComboB.
    /// </summary>
    Ball.MovementType ComboBreak(Ball.MovementType _ballType, HitRange _hitRange, HitRange _incomingHitRange, bool _isSmashEnable)
    {
        if (hitMode == HitMode.DEFEND)
        {
            isComboing = false;
        }
        else if (!_isSmashEnable)
        {
            // Example while attacking: ComboA at step 2 with a BACK band and no smash arrives here
            // through the default case. ComboC is not running, so the shot becomes Clear and
            // ComboC starts at step 1 of 4.
            switch (_hitRange)
            {
                case HitRange.FRONT:
                    if (currentTrick == AITrick.ComboD)
                    {
                        _ballType = Ball.MovementType.Drive;
                        ResetCombo();
                    }
                    else
                    {
                        _ballType = Ball.MovementType.Net;
                        currentTrick = AITrick.ComboD;
                        // Step 1 is set directly, so SetPositionX for this shot already uses the
                        // new trick's step 1 pattern, and the next SetBallType advances to step 2.
                        currentCombo = 1;
                        maxCombo = 4;
                    }
                    break;
                case HitRange.FRONT_BACK:
                case HitRange.CENTER:
                case HitRange.CENTER_FRONT:
                    if (currentTrick == AITrick.ComboA)
                    {
                        _ballType = Ball.MovementType.Clear;
                        ResetCombo();
                    }
                    else
                    {
                        _ballType = Ball.MovementType.Drive;
                        currentTrick = AITrick.ComboA;
                        currentCombo = 1;
                        maxCombo = 4;
                    }
                    break;
                case HitRange.CENTER_BACK:
                case HitRange.BACK:
                    if (currentTrick == AITrick.ComboC)
                    {
                        _ballType = Ball.MovementType.Drive;
                        ResetCombo();
                    }
                    else
                    {
                        _ballType = Ball.MovementType.Clear;
                        currentTrick = AITrick.ComboC;
                        currentCombo = 1;
                        maxCombo = 4;
                    }
                    break;
            }
        }
        else
        {
            if (currentTrick == AITrick.ComboB)
            {
                _ballType = Ball.MovementType.Drive;
                ResetCombo();
            }
            else
            {
                switch (_hitRange)
                {
                    case HitRange.FRONT:
                    case HitRange.FRONT_BACK:
                        _ballType = Ball.MovementType.BackSmash;
                        currentTrick = AITrick.ComboB;
                        currentCombo = 1;
                        maxCombo = 3;
                        break;
                    case HitRange.CENTER:
				   	case HitRange.CENTER_FRONT:
                    case HitRange.CENTER_BACK:
                    case HitRange.BACK:
                        _ballType = Ball.MovementType.BackSmash;
                        currentTrick = AITrick.ComboB;
                        currentCombo = 1;
                        maxCombo = 3;
                        break;
                }
            }            
        }
        return _ballType;
    }

    /// <summary>
    /// Reads currentTrick and currentCombo as the latest SetBallType left them, so call it after
    /// SetBallType for the same shot. A step that rolls a fresh side and then flips isLeft sends
    /// the next step to the opposite side. For example, if ComboA rolls left, step 1 gets an x in
    /// [-2.8, -2], step 2 gets an x in [2, 2.8], and step 3 rolls again. A step number not listed
    /// for the trick leaves x at 0, and any other trick, including NONE, draws uniformly from
    /// ±maxSideDistance.
    /// </summary>
    public float SetPositionX()
    {
        float _x = 0f;
        switch (currentTrick)
        {
            case AITrick.ComboA:
                switch (currentCombo)
                {
                    case 1:
                        isLeft = CheckIsLeft();
                        _x = SetRandomPositionX(isLeft);                        
                        isLeft = !isLeft;
						break;
                    case 2:
                        _x = SetRandomPositionX(isLeft);
                        break;
                    case 3:
                        isLeft = CheckIsLeft();
                        _x = SetRandomPositionX(isLeft);
                        isLeft = !isLeft;
                        break;
					case 4:
						_x = SetRandomPositionX(isLeft);
						break;
                }
                break;
            // ComboB zigzags over three steps. Step 2 is opposite step 1 and flips again, so step
            // 3 returns to step 1's side.
            case AITrick.ComboB:
                switch (currentCombo)
                {
                    case 1:
                        isLeft = CheckIsLeft();
                        _x = SetRandomPositionX(isLeft);
                        isLeft = !isLeft;
                        break;
                    case 2:
                        _x = SetRandomPositionX(isLeft);
                        isLeft = !isLeft;
                        break;
                    case 3:
                        _x = SetRandomPositionX(isLeft);
                        break;
                }
                break;
            // ComboC's odd steps land anywhere across ±maxSideDistance but still roll and flip
            // isLeft. The even steps therefore go to the side opposite that roll, and step 4 flips
            // again after use.
            case AITrick.ComboC:
                switch (currentCombo)
                {
                    case 1:
                        isLeft = CheckIsLeft();
                        _x = GetRandomValue(-AIData.maxSideDistance, AIData.maxSideDistance);                        
                        isLeft = !isLeft;
                        break;
                    case 2:
                        _x = SetRandomPositionX(isLeft);
                        isLeft = !isLeft;
                        break;
                    case 3:
                        isLeft = CheckIsLeft();
                        _x = GetRandomValue(-AIData.maxSideDistance, AIData.maxSideDistance);
                        isLeft = !isLeft;
                        break;
                    case 4:
                        _x = SetRandomPositionX(isLeft);
                        isLeft = !isLeft;
                        break;
                }
                break;
            // ComboD pairs its steps like ComboA: steps 1 and 3 roll a side and flip it, and steps
            // 2 and 4 take the opposite side.
            case AITrick.ComboD:
                switch (currentCombo)
                {
                    case 1:
                        isLeft = CheckIsLeft();
                        _x = SetRandomPositionX(isLeft);
                        isLeft = !isLeft;
                        break;
                    case 2:
                        _x = SetRandomPositionX(isLeft);
                        break;
                    case 3:
                        isLeft = CheckIsLeft();
                        _x = SetRandomPositionX(isLeft);
                        isLeft = !isLeft;
                        break;
                    case 4:
                        _x = SetRandomPositionX(isLeft);
                        break;
                }
                break;
            default:

                _x = GetRandomValue(-AIData.maxSideDistance, AIData.maxSideDistance);
                break;
        }

        return _x;
    }

}
