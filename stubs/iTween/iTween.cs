// Stand-in for iTween: MoveTo along a path and LookTo, given as a Hashtable of arguments
// (iTween.Hash), run over the engine stand-in's frames (advanced by Time.deltaTime from
// Engine.Ticking; Engine.Resetting clears them). Keys (case ignored):
//   MoveTo: "path" (Vector3[]: from where the object is, through each node in straight
//           segments at an even pace), "time" (s, default 1), "delay", "easetype" (EaseType
//           or its name; default linear), "looktarget" (Transform or Vector3: the object turns
//           to face it over "looktime" s, then keeps facing it while it moves).
//   LookTo: "looktarget", over "time" (or else "looktime", default 1 s) after "delay", eased.
//   Both: "oncomplete" (a message sent at the end to "oncompletetarget" or the moved object,
//         with "oncompleteparams").
// A new MoveTo (or LookTo) on an object replaces the one it was running.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    public enum EaseType
    {
        linear,
        easeInOutQuad
    }

    private sealed class Tween
    {
        public GameObject target;
        public bool isMove;
        public Vector3[] path;
        public float[] distances;
        public float time = 1f;
        public float delay;
        public EaseType ease = EaseType.linear;
        public object lookTarget;
        public float lookTime;
        public Quaternion lookFrom;
        public string onComplete;
        public GameObject onCompleteTarget;
        public object onCompleteParams;
        public float elapsed;
        public bool started;
    }

    private static readonly List<Tween> tweens = new List<Tween>();

    static iTween()
    {
        Engine.Ticking += Tick;
        Engine.Resetting += tweens.Clear;
    }

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) throw new ArgumentException("iTween.Hash needs pairs of keys and values.");
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2) table[(string)args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3[] path = args["path"] as Vector3[];
        if (target == null || path == null || path.Length == 0)
        {
            Debug.LogError("iTween.MoveTo needs an object and a path.");
            return;
        }
        Tween tween = Make(target, args, true);
        tween.path = path;
        tween.time = Number(args["time"], 1f);
        tween.lookTime = Number(args["looktime"], 0f);
    }

    public static void LookTo(GameObject target, Hashtable args)
    {
        if (target == null || args["looktarget"] == null)
        {
            Debug.LogError("iTween.LookTo needs an object and a looktarget.");
            return;
        }
        Tween tween = Make(target, args, false);
        tween.time = Number(args["time"], Number(args["looktime"], 1f));
        tween.lookTime = tween.time;
    }

    private static Tween Make(GameObject target, Hashtable args, bool isMove)
    {
        tweens.RemoveAll(t => t.target == target && t.isMove == isMove);
        Tween tween = new Tween { target = target, isMove = isMove };
        tween.delay = Number(args["delay"], 0f);
        tween.lookTarget = args["looktarget"];
        object ease = args["easetype"];
        if (ease is EaseType) tween.ease = (EaseType)ease;
        else if (ease is string) tween.ease = (EaseType)Enum.Parse(typeof(EaseType), (string)ease, true);
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject;
        tween.onCompleteParams = args["oncompleteparams"];
        tweens.Add(tween);
        return tween;
    }

    private static float Number(object value, float fallback)
    {
        return value == null ? fallback : Convert.ToSingle(value);
    }

    private static void Tick()
    {
        foreach (Tween tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float run = tween.elapsed - tween.delay;
            if (run < -1e-4f) continue;
            if (!tween.started) Begin(tween);
            bool end = run >= tween.time - 1e-4f;
            float eased = end ? 1f : Ease(tween.ease, Mathf.Clamp01(run / tween.time));
            Transform t = tween.target.transform;
            if (tween.isMove) t.position = PointAt(tween, eased);
            if (tween.lookTarget != null)
            {
                float turn = tween.isMove ? (tween.lookTime <= 0f ? 1f : Mathf.Clamp01(run / tween.lookTime)) : eased;
                Vector3 point;
                Vector3 direction = LookPoint(tween.lookTarget, out point) ? point - t.position : Vector3.zero;
                if (direction.sqrMagnitude > 0f) t.rotation = Quaternion.Slerp(tween.lookFrom, Quaternion.LookRotation(direction, Vector3.up), turn);
            }
            if (!end) continue;
            tweens.Remove(tween);
            if (!string.IsNullOrEmpty(tween.onComplete))
            {
                GameObject receiver = tween.onCompleteTarget != null ? tween.onCompleteTarget : tween.target;
                receiver.SendMessage(tween.onComplete, tween.onCompleteParams, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private static void Begin(Tween tween)
    {
        tween.started = true;
        Transform t = tween.target.transform;
        tween.lookFrom = t.rotation;
        if (!tween.isMove) return;
        List<Vector3> points = new List<Vector3>(tween.path);
        if (points[0] != t.position) points.Insert(0, t.position);
        tween.path = points.ToArray();
        tween.distances = new float[points.Count];
        for (int i = 1; i < points.Count; i++) tween.distances[i] = tween.distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
    }

    // The point at a share (0..1) of the path's length.
    private static Vector3 PointAt(Tween tween, float share)
    {
        Vector3[] p = tween.path;
        float total = tween.distances[p.Length - 1];
        if (share >= 1f || total <= 0f) return p[p.Length - 1];
        float at = share * total;
        for (int i = 1; i < p.Length; i++)
        {
            if (at > tween.distances[i]) continue;
            float segment = tween.distances[i] - tween.distances[i - 1];
            return segment <= 0f ? p[i] : Vector3.Lerp(p[i - 1], p[i], (at - tween.distances[i - 1]) / segment);
        }
        return p[p.Length - 1];
    }

    // Where a looktarget is: a Transform's position (false once it is destroyed) or a point.
    private static bool LookPoint(object lookTarget, out Vector3 point)
    {
        Transform transform = lookTarget as Transform;
        point = transform != null ? transform.position : lookTarget is Vector3 ? (Vector3)lookTarget : Vector3.zero;
        return transform != null || lookTarget is Vector3;
    }

    private static float Ease(EaseType type, float t)
    {
        if (type == EaseType.easeInOutQuad) return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
        return t;
    }
}
