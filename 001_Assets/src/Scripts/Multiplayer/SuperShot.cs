using UnityEngine;
using System.Collections;

// The supershot, on the ball. When a player fires it, the ball's coming flight is searched for the
// highest point on the hitter's side that one of the five supershot strokes can reach: a high ball
// gives an attack (a smash the other side can only answer with its own supershot), a low ball a
// defence (a lift or drive that can be returned as usual). While the hitter runs in, the ball glides
// to the stroke's contact point; the stroke's hit then launches it at the target.
public class SuperShot : MonoBehaviour
{
	// CharAnimator.PlaySuperShotAnimation's strokes, by the height given to it.
	private const int JumpSmash = 1;
	private const int OverheadClear = 2;
	private const int OverheadSmash = 3;
	private const int Counter = 4;
	private const int LowSave = 5;

	private const int flightSamples = 60;
	private const float attackSpeed = 1.6f;
	private const float defendSpeed = 1.2f;
	// CharAnimator waits this long after running in, before its stroke starts.
	private const float strokeWindUp = 0.5f;

	private Ball ball;
	private bool isAttack;
	private bool isDefend;
	private int hitHeight;
	private Ball.MovementType ballType = Ball.MovementType.None;
	private Vector3 startPosition;
	private Vector3 targetPosition;
	// From the stroke's start until the ball is struck (or the rally ends).
	private bool isCharging;

	public void Init(Ball _ball)
	{
		ball = _ball;
		Reset();
	}

	// Works out the stroke for the hitter: where it meets the ball, how high, attack or defence, the flight.
	public void OnSuperShotActive(CharAnimator _animator, AnimationAdjustment _animAdjust, CharDataHolder _holder, Vector3 _targetPosition)
	{
		int side = _holder.transform.position.z >= 0.0f ? 1 : -1;

		float flightTime = ball.GetCurrentCurveIncrement() > 0.0f ? ball.CalculateTimeToReach(ball.GetCurrentCurveRatio(), 1.0f) : 0.0f;
		Vector3[] samples = new Vector3[flightSamples + 1];
		int highest = -1;
		for (int i = 0; i <= flightSamples; i++)
		{
			samples[i] = ball.GetPositionInFuture(flightTime * i / flightSamples);
			if (samples[i].z * side <= 0.0f)
			{
				continue;
			}
			if (highest < 0 || samples[i].y > samples[highest].y)
			{
				highest = i;
			}
		}

		if (highest < 0)
		{
			// No flight left on the hitter's side: meet the ball where it is.
			startPosition = ball.GetCurrentPosition();
			hitHeight = PickStroke(_animAdjust, startPosition.y, startPosition.z);
			startPosition.y = StrokeHeight(_animAdjust, hitHeight);
		}
		else
		{
			hitHeight = PickStroke(_animAdjust, samples[highest].y, samples[highest].z);
			float height = StrokeHeight(_animAdjust, hitHeight);
			startPosition = samples[highest];
			for (int i = highest + 1; i <= flightSamples; i++)
			{
				if (samples[i].z * side <= 0.0f)
				{
					break;
				}
				if (samples[i].y <= height)
				{
					Vector3 above = samples[i - 1];
					float t = (above.y - height) / System.Math.Max(above.y - samples[i].y, 0.0001f);
					startPosition = Vector3.Lerp(above, samples[i], t);
					break;
				}
				startPosition = samples[i];
			}
			startPosition.y = height;
		}

		isAttack = hitHeight == JumpSmash || hitHeight == OverheadSmash;
		isDefend = !isAttack;
		switch (hitHeight)
		{
		case JumpSmash:
		case OverheadSmash:
			ballType = Ball.MovementType.BackSmash;
			break;
		case OverheadClear:
			ballType = Ball.MovementType.Clear;
			break;
		case Counter:
			ballType = Ball.MovementType.Drive;
			break;
		default:
			ballType = Ball.MovementType.UnderarmClear;
			break;
		}
		targetPosition = _targetPosition;
	}

	// The highest stroke that reaches a ball at _height; from deep in the back court the overhead is a clear.
	private int PickStroke(AnimationAdjustment _animAdjust, float _height, float _z)
	{
		if (_height >= StrokeHeight(_animAdjust, JumpSmash))
		{
			return JumpSmash;
		}
		if (_height >= StrokeHeight(_animAdjust, OverheadSmash))
		{
			return Mathf.Abs(_z) > AIData.centerBackRange ? OverheadClear : OverheadSmash;
		}
		if (_height >= StrokeHeight(_animAdjust, Counter))
		{
			return Counter;
		}
		return LowSave;
	}

	// The height of the racquet's contact in the stroke's animation.
	private static float StrokeHeight(AnimationAdjustment _animAdjust, int _stroke)
	{
		return _animAdjust.GetBallPositionOffset(StrokeClip(_stroke)).y;
	}

	private static string StrokeClip(int _stroke)
	{
		switch (_stroke)
		{
		case JumpSmash:
			return CharAnimator.Clips.jump_smash_center;
		case OverheadClear:
			return CharAnimator.Clips.overhead_back_clear_lowhit;
		case OverheadSmash:
			return CharAnimator.Clips.overhead_back_smash_n;
		case Counter:
			return CharAnimator.Clips.counter_front_midhit02_normal;
		default:
			return CharAnimator.Clips.bendsave_front_lowhit_n_n;
		}
	}

	// The hitter runs in and strikes; meanwhile the ball glides to the contact point, with the aura and burst.
	public void StartSupershotAnimation(CharAnimator _animator, AnimationAdjustment _animAdjust, CharDataHolder _holder, Vector3 _targetPosition)
	{
		targetPosition = _targetPosition;

		ball.StopBallMovement();
		ball.OnTrailDisable();
		// The supershot ends a smash or defend slow motion first: CharAnimator no longer checks it once the stroke is under way.
		_animator.StopSlowMo();
		FXManager.instance.SlowMoDisabled();
		_animator.PlaySuperShotAnimation(hitHeight, startPosition);

		FXManager.instance.GetCharacterCountry(_holder.CharData.Country);
		FXManager.instance.AuraInit(_holder.gameObject, isAttack, true);
		FXManager.instance.SuperSlowMoEnabled();

		StopCoroutine("GlideBall");
		isCharging = true;
		StartCoroutine("GlideBall", _animator.GetWaitingTimeForSupershot_ss() + strokeWindUp);
	}

	private IEnumerator GlideBall(float _duration)
	{
		Vector3 from = ball.GetCurrentPosition();
		float elapsed = 0.0f;
		while (elapsed < _duration)
		{
			elapsed += Time.deltaTime;
			ball.SetPosition(Vector3.Lerp(from, startPosition, elapsed / _duration));
			yield return null;
		}
	}

	// The stroke meets the ball: it flies off to the target.
	public void OnSuperShotHit()
	{
		StopCoroutine("GlideBall");
		isCharging = false;

		ball.SetPosition(startPosition);
		ball.StartBallMovement(ballType, targetPosition, isAttack ? attackSpeed : defendSpeed);

		FXManager.instance.SuperSlowMoDisabled();
		FXManager.instance.SparkInit_SS(startPosition, isAttack);
	}

	public void Reset()
	{
		if (isCharging)
		{
			StopCoroutine("GlideBall");
			isCharging = false;
			FXManager.instance.SuperSlowMoDisabled();
		}
		isAttack = false;
		isDefend = false;
		hitHeight = 0;
	}

	public bool IsAttack
	{
		get { return isAttack; }
		set { isAttack = value; }
	}

	public bool IsDefend
	{
		get { return isDefend; }
		set { isDefend = value; }
	}

	public int HitHeight
	{
		get { return hitHeight; }
		set { hitHeight = value; }
	}

	public Ball.MovementType BallType
	{
		get { return ballType; }
		set { ballType = value; }
	}

	public Vector3 StartPosition
	{
		get { return startPosition; }
		set { startPosition = value; }
	}

	public Vector3 TargetPosition
	{
		get { return targetPosition; }
		set { targetPosition = value; }
	}
}
