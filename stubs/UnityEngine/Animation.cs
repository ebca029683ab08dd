// Stand-in for Unity's legacy Animation: named clips whose time runs on with game time while
// they play (once, or looping with WrapMode.Loop), firing their AnimationEvents (SendMessage to
// the GameObject) as that time passes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only Once and Loop exist here. Unity's WrapMode also has Default, PingPong and ClampForever,
    /// and gives these two the same values.
    /// </summary>
    public enum WrapMode
    {
        Once = 1,
        Loop = 2
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public string stringParameter;
        public float floatParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent animationEvent)
        {
            events.Add(animationEvent);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    public class AnimationState
    {
        internal Animation owner;
        internal bool playing;
        private float timeValue;
        private float firedUpTo = -1f;

        public AnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode = WrapMode.Once;

        /// <summary>Setting the time jumps there: the events passed over are not fired, those at the new time are.</summary>
        public float time
        {
            get { return timeValue; }
            set
            {
                timeValue = value;
                firedUpTo = value - 1e-4f;
            }
        }

        internal void Restart()
        {
            timeValue = 0f;
            firedUpTo = -1f;
            playing = true;
        }

        // Moves the time on by a frame and fires the events it passes; a looping state starts
        // again from 0 at its end, others stop there.
        internal void Advance(float delta)
        {
            float to = timeValue + delta * speed;
            while (true)
            {
                float end = Math.Min(to, clip.length);
                foreach (AnimationEvent e in clip.events.ToList())
                {
                    if (e.time <= firedUpTo || e.time > end) continue;
                    if (!playing || owner.destroyed) return;
                    firedUpTo = e.time;
                    Animation.Fire(owner.gameObject, e);
                }
                if (!playing) return;
                if (to < clip.length || wrapMode != WrapMode.Loop || clip.length <= 0f)
                {
                    firedUpTo = end;
                    // A finished state keeps its time at the clip's end. Unity's WrapMode.Once
                    // instead resets the time to the clip's start when it stops.
                    timeValue = end;
                    if (timeValue >= clip.length) playing = false;
                    return;
                }
                to -= clip.length;
                firedUpTo = -1f;
            }
        }
    }

    public class Animation : Behaviour
    {
        private readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;

        public AnimationState this[string name]
        {
            get { return states.FirstOrDefault(s => s.clip.name == name); }
        }

        public void AddClip(AnimationClip newClip, string newName)
        {
            newClip.name = newName;
            states.Add(new AnimationState { owner = this, clip = newClip });
            if (clip == null) clip = newClip;
        }

        public bool isPlaying
        {
            get { return states.Any(s => s.playing); }
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string name)
        {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState other in states) other.playing = false;
            state.Restart();
            return true;
        }

        private bool autoPlayed;

        internal static void TickAll()
        {
            foreach (Animation animation in Engine.Running<Animation>())
            {
                if (animation.playAutomatically && !animation.autoPlayed)
                {
                    animation.autoPlayed = true;
                    animation.Play();
                    continue;
                }
                foreach (AnimationState state in animation.states.ToList())
                {
                    if (state.playing) state.Advance(Time.deltaTime);
                }
            }
        }

        // Calls the event's function on the object's scripts (also used by Animator's states).
        internal static void Fire(GameObject target, AnimationEvent e)
        {
            foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo method = Messages.Find(b.GetType(), e.functionName);
                if (method == null) continue;
                System.Reflection.ParameterInfo[] parameters = method.GetParameters();
                object argument = null;
                // Only enum, int, float and string parameters get a value. A method taking an
                // AnimationEvent or an Object gets null here, where Unity passes the event or its
                // object reference.
                if (parameters.Length == 1)
                {
                    Type type = parameters[0].ParameterType;
                    if (type.IsEnum) argument = Enum.ToObject(type, e.intParameter);
                    else if (type == typeof(int)) argument = e.intParameter;
                    else if (type == typeof(float)) argument = e.floatParameter;
                    else if (type == typeof(string)) argument = e.stringParameter;
                }
                Messages.Send(b, e.functionName, argument);
            }
        }
    }
}
