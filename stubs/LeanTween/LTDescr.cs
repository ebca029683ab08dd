// Stand-in for LeanTween: LTDescr, one running tween and the chainable setters the game calls.
// LeanTween advances it once a frame; it eases from the value found when its delay ends (or
// the given from value) to its end value, which it sets exactly before the completion callback.
using System;
using UnityEngine;

public class LTDescr
{
    internal enum Kind
    {
        Move,
        MoveX,
        MoveLocalX,
        MoveLocalY,
        Scale,
        Rotate,
        RotateY,
        RotateAround,
        Value
    }

    // Slack for float sums of frame times (30 x 1/60 s is not exactly 0.5 s in floats).
    private const float Epsilon = 1e-4f;

    private readonly Kind kind;
    internal readonly GameObject target;
    private readonly float time;
    private Vector3 from;
    private Vector3 to;
    private Vector3 path;
    private Vector3 axis;
    private Quaternion startRotation;
    private float delay;
    private float elapsed;
    private bool started;
    private LeanTweenType ease = LeanTweenType.notUsed;
    private Action onComplete;
    private Action<float> onValue;
    private Action<float, object> onValueParam;
    private object updateParam;

    internal LTDescr(Kind kind, GameObject target, Vector3 to, float time)
    {
        this.kind = kind;
        this.target = target;
        this.to = to;
        this.time = time;
    }

    internal static LTDescr Value(GameObject target, float from, float to, float time, Action<float> onValue, Action<float, object> onValueParam)
    {
        LTDescr d = new LTDescr(Kind.Value, target, new Vector3(to, 0f, 0f), time);
        d.from = new Vector3(from, 0f, 0f);
        d.onValue = onValue;
        d.onValueParam = onValueParam;
        return d;
    }

    internal static LTDescr Around(GameObject target, Vector3 axis, float degrees, float time)
    {
        LTDescr d = new LTDescr(Kind.RotateAround, target, new Vector3(degrees, 0f, 0f), time);
        d.axis = axis.normalized;
        return d;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease = easeType;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdateParam(object updateParam)
    {
        this.updateParam = updateParam;
        return this;
    }

    // One frame of dt seconds; true when the tween is over (finished, or its object destroyed).
    internal bool Advance(float dt)
    {
        if (target == null) return true;
        elapsed += dt;
        float run = elapsed - delay;
        if (run < -Epsilon) return false;
        if (!started)
        {
            started = true;
            Begin();
        }
        if (run >= time - Epsilon)
        {
            Apply(1f, true);
            if (onComplete != null) onComplete();
            return true;
        }
        Apply(Ease(ease, Mathf.Clamp01(run / time)), false);
        return false;
    }

    private void Begin()
    {
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.Move:
            case Kind.MoveX:
                from = t.position;
                break;
            case Kind.MoveLocalX:
            case Kind.MoveLocalY:
                from = t.localPosition;
                break;
            case Kind.Scale:
                from = t.localScale;
                break;
            case Kind.Rotate:
                from = t.eulerAngles;
                path = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
                break;
            case Kind.RotateY:
                from = t.eulerAngles;
                path = new Vector3(0f, Turn(from.y, to.y), 0f);
                break;
            case Kind.RotateAround:
                startRotation = t.rotation;
                break;
        }
    }

    // e is the eased progress; at the end the exact end value is set.
    private void Apply(float e, bool end)
    {
        Transform t = target.transform;
        Vector3 p;
        switch (kind)
        {
            case Kind.Move:
                t.position = end ? to : from + (to - from) * e;
                break;
            case Kind.MoveX:
                p = t.position;
                p.x = end ? to.x : from.x + (to.x - from.x) * e;
                t.position = p;
                break;
            case Kind.MoveLocalX:
                p = t.localPosition;
                p.x = end ? to.x : from.x + (to.x - from.x) * e;
                t.localPosition = p;
                break;
            case Kind.MoveLocalY:
                p = t.localPosition;
                p.y = end ? to.y : from.y + (to.y - from.y) * e;
                t.localPosition = p;
                break;
            case Kind.Scale:
                t.localScale = end ? to : from + (to - from) * e;
                break;
            case Kind.Rotate:
                t.eulerAngles = end ? to : from + path * e;
                break;
            case Kind.RotateY:
                t.eulerAngles = new Vector3(from.x, end ? to.y : from.y + path.y * e, from.z);
                break;
            case Kind.RotateAround:
                t.rotation = AngleAxis(end ? to.x : to.x * e, axis) * startRotation;
                break;
            case Kind.Value:
                float v = end ? to.x : from.x + (to.x - from.x) * e;
                if (onValue != null) onValue(v);
                if (onValueParam != null) onValueParam(v, updateParam);
                break;
        }
    }

    // The signed turn of at most 180 degrees from one angle to another.
    private static float Turn(float fromDegrees, float toDegrees)
    {
        float d = (toDegrees - fromDegrees) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    private static Quaternion AngleAxis(float degrees, Vector3 unitAxis)
    {
        double half = degrees * Math.PI / 360.0;
        float s = (float)Math.Sin(half);
        return new Quaternion(unitAxis.x * s, unitAxis.y * s, unitAxis.z * s, (float)Math.Cos(half));
    }

    /// <summary>
    /// Only these four curves exist in this stub; every other LeanTweenType, easeOutBounce or
    /// easeInCubic for instance, falls through to linear progress here, unlike LeanTween, which
    /// implements each of its ease types.
    /// </summary>
    internal static float Ease(LeanTweenType type, float t)
    {
        switch (type)
        {
            case LeanTweenType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case LeanTweenType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
            case LeanTweenType.easeOutQuart:
                float u = 1f - t;
                return 1f - u * u * u * u;
            case LeanTweenType.easeInOutCirc:
                return t < 0.5f
                    ? (1f - (float)Math.Sqrt(1.0 - 4.0 * t * t)) / 2f
                    : ((float)Math.Sqrt(1.0 - (2.0 - 2.0 * t) * (2.0 - 2.0 * t)) + 1f) / 2f;
            default:
                return t;
        }
    }
}
