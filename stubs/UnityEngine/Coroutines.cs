// Stand-in for Unity's coroutines and Invoke: YieldInstruction, Coroutine, WaitForSeconds
// (scaled game time), WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation; nested
// IEnumerators and Coroutines run inside the one that yields them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A Coroutine keeps a stack of IEnumerators that Advance steps until the top one yields a
    /// wait, pushing yielded enumerators and popping finished ones; Engine calls Resume after
    /// Update and again at end of frame, calls RunInvokes once a frame, and Stop or a destroyed
    /// owner ends a coroutine.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Ready has no case for this, so it resumes on the next frame after Update, where Unity
    /// resumes it after the FixedUpdate calls.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Something a coroutine can wait for until it is done (AsyncOperation, WWW).</summary>
    internal interface IPending
    {
        bool Done { get; }
    }

    public class AsyncOperation : YieldInstruction, IPending
    {
        internal string sceneName;
        /// <summary>
        /// isDone and progress are public fields here; in Unity they are read-only properties that
        /// the engine updates.
        /// </summary>
        public bool isDone;
        public float progress;
        public bool allowSceneActivation = true;

        bool IPending.Done
        {
            get { return isDone; }
        }
    }

    internal static class Coroutines
    {
        private class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeatRate;
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly List<Invocation> invokes = new List<Invocation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.stack.Push((IEnumerator)current);
                    continue;
                }
                co.waitingOn = current;
                co.frame = Time.frameCount;
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) co.resumeAt = Time.time + wait.seconds;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object waiting = co.waitingOn;
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.frame >= Time.frameCount) return false;
            if (waiting is WaitForSeconds) return Time.time >= co.resumeAt - 1e-4f;
            if (waiting is Coroutine) return ((Coroutine)waiting).done;
            if (waiting is IPending) return ((IPending)waiting).Done;
            return true;
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToList())
            {
                if (co.done) continue;
                MonoBehaviour owner = co.owner;
                if (owner.destroyed)
                {
                    Finish(co);
                    continue;
                }
                if (owner.owner != null && !owner.owner.activeInHierarchy) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in running.ToList())
            {
                if (co.owner == owner && which(co)) Finish(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeatRate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == owner && i.method == method);
        }

        internal static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToList())
            {
                if (!invokes.Contains(invocation) || invocation.time > Time.time + 1e-4f) continue;
                if (invocation.repeatRate < 0f) invokes.Remove(invocation);
                else invocation.time += invocation.repeatRate;
                if (invocation.owner.destroyed) continue;
                MethodInfo method = Messages.Find(invocation.owner.GetType(), invocation.method);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + invocation.owner.GetType().Name + "." + invocation.method + " couldn't be called.");
                    continue;
                }
                try
                {
                    method.Invoke(invocation.owner, null);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                }
            }
        }

        internal static void Clear()
        {
            running.Clear();
            invokes.Clear();
        }
    }
}
