// Stand-in for LeanTween: the tween calls the game makes (move, moveX, moveLocalX/Y, scale,
// rotate, rotateY, rotateAround, value) run over the engine stand-in's frames, advanced by
// Time.deltaTime from Engine.Ticking; and its numbered events (addListener, dispatchEvent).
// Engine.Resetting clears both.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static readonly Dictionary<int, List<Action<LTEvent>>> listeners = new Dictionary<int, List<Action<LTEvent>>>();
    private static int generation;

    static LeanTween()
    {
        Engine.Ticking += Tick;
        Engine.Resetting += Clear;
    }

    // The pool size of the real LeanTween; here tweens are kept in a growing list.
    public static void init()
    {
    }

    // ---- Tweens ----

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Push(gameObject, LTDescr.Kind.Move, to, time);
    }

    // A 2D target keeps the object's current z.
    public static LTDescr move(GameObject gameObject, Vector2 to, float time)
    {
        if (gameObject == null) return null;
        return move(gameObject, new Vector3(to.x, to.y, gameObject.transform.position.z), time);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0f, 0f), time);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(0f, to, 0f), time);
    }

    // Tweens localScale (a Vector2 argument arrives as z = 0).
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Push(gameObject, LTDescr.Kind.Scale, to, time);
    }

    // World Euler angles, each axis turning the short way round.
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        return Push(gameObject, LTDescr.Kind.Rotate, to, time);
    }

    public static LTDescr rotateY(GameObject gameObject, float to, float time)
    {
        return Push(gameObject, LTDescr.Kind.RotateY, new Vector3(0f, to, 0f), time);
    }

    // Turns the object by degrees about a world axis through its own position.
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        if (gameObject == null) return null;
        return Add(LTDescr.Around(gameObject, axis, add, time));
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        if (gameObject == null) return null;
        return Add(LTDescr.Value(gameObject, from, to, time, callOnUpdate, null));
    }

    // The update callback also gets the object given to setOnUpdateParam.
    public static LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time)
    {
        if (gameObject == null) return null;
        return Add(LTDescr.Value(gameObject, from, to, time, null, callOnUpdate));
    }

    // Whether a tween on the object has not finished yet.
    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(t => t.target == gameObject);
    }

    // As in LeanTween, a missing or destroyed object gets no tween (null).
    private static LTDescr Push(GameObject gameObject, LTDescr.Kind kind, Vector3 to, float time)
    {
        if (gameObject == null) return null;
        return Add(new LTDescr(kind, gameObject, to, time));
    }

    private static LTDescr Add(LTDescr tween)
    {
        tweens.Add(tween);
        return tween;
    }

    // Tweens made by callbacks during this run first move on the next frame; a tween whose
    // callback throws is reported as the engine reports game errors, and dropped.
    private static void Tick()
    {
        int current = generation;
        float dt = Time.deltaTime;
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (generation != current) return;
            bool over;
            try
            {
                over = tween.Advance(dt);
            }
            catch (Exception e)
            {
                over = true;
                Engine.Report(e);
            }
            if (over && generation == current) tweens.Remove(tween);
        }
    }

    // ---- Events ----

    public static void addListener(int eventId, Action<LTEvent> callback)
    {
        List<Action<LTEvent>> list;
        if (!listeners.TryGetValue(eventId, out list))
        {
            list = new List<Action<LTEvent>>();
            listeners[eventId] = list;
        }
        if (!list.Contains(callback)) list.Add(callback);
    }

    /// <summary>
    /// Returns nothing in this stub, unlike LeanTween, whose removeListener returns whether a
    /// listener was removed.
    /// </summary>
    public static void removeListener(int eventId, Action<LTEvent> callback)
    {
        List<Action<LTEvent>> list;
        if (listeners.TryGetValue(eventId, out list)) list.Remove(callback);
    }

    public static void dispatchEvent(int eventId)
    {
        dispatchEvent(eventId, null);
    }

    // UIManager's listeners read the dispatched object from LTEvent.data.
    public static void dispatchEvent(int eventId, object data)
    {
        List<Action<LTEvent>> list;
        if (!listeners.TryGetValue(eventId, out list)) return;
        LTEvent e = new LTEvent(eventId, data);
        foreach (Action<LTEvent> callback in list.ToArray()) callback(e);
    }

    private static void Clear()
    {
        generation++;
        tweens.Clear();
        listeners.Clear();
    }
}
