// Stand-in for Unity's Animator (Mecanim): it keeps the parameters the scripts set and runs the
// states of its RuntimeAnimatorController on game time. Unity keeps the state machine in the
// controller asset; here the controller's own fields hold it (a builder sets them, or Resources
// reads them from the controller's "path.json"): states with a length (1 s unless given), a
// loop flag and AnimationEvents, and transitions on one parameter condition or on exit time.
// Without that data an Animator keeps its parameters and stays in the controller's defaultState.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public string defaultState = "";
        public List<AnimatorControllerState> states = new List<AnimatorControllerState>();
        public List<AnimatorControllerTransition> transitions = new List<AnimatorControllerTransition>();
    }

    /// <summary>The stand-in's state data: a name (a full path such as "pack.pose" is fine), its length in seconds, whether it loops, and its events.</summary>
    [Serializable]
    public class AnimatorControllerState
    {
        public string name = "";
        public float length = 1f;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    /// <summary>
    /// The stand-in's transition data. from: a state name, or "" for any state. The condition on
    /// parameter: mode "If" (bool or trigger set; a trigger is used up), "IfNot", "Greater", "Less",
    /// "Equals" or "NotEqual" against threshold. No parameter, or hasExitTime: it waits until the
    /// state's normalizedTime reaches exitTime. duration: seconds during which the target is the
    /// next state (GetNextAnimatorStateInfo) before it becomes the current one.
    /// </summary>
    [Serializable]
    public class AnimatorControllerTransition
    {
        public string from = "";
        public string to = "";
        public string parameter = "";
        public string mode = "If";
        public float threshold;
        public bool hasExitTime;
        public float exitTime = 1f;
        public float duration = 0.1f;
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;
        private readonly float lengthValue;
        private readonly float normalized;

        internal AnimatorStateInfo(string stateName, float length, float normalizedTime)
        {
            this.stateName = stateName;
            lengthValue = length;
            normalized = normalizedTime;
        }

        /// <summary>The state's name, its last path part, or "Base Layer." and its name.</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(stateName) || name == null) return false;
            return name == stateName || name == "Base Layer." + stateName || stateName.EndsWith("." + name, StringComparison.Ordinal);
        }

        /// <summary>Time in the state over its length: the integer part counts the loops made.</summary>
        public float normalizedTime
        {
            get { return normalized; }
        }

        public float length
        {
            get { return lengthValue; }
        }
    }

    public class Animator : Behaviour
    {
        private class Running
        {
            public string name;
            public AnimatorControllerState data;
            public float time;

            public float Length
            {
                get { return data == null || data.length <= 0f ? 1f : data.length; }
            }
        }

        private Dictionary<string, float> parameters = new Dictionary<string, float>();
        private HashSet<string> triggers = new HashSet<string>();
        private RuntimeAnimatorController controller;
        private Running current;
        private Running next;
        private float transitionTime;
        private float transitionDuration;
        internal float lookAtWeight;
        internal Vector3 lookAtPosition;

        public float speed = 1f;

        static Animator()
        {
            Engine.Ticking += TickAll;
        }

        internal override void ResetEngineState()
        {
            base.ResetEngineState();
            // An Instantiate copy gets its own parameters and states (MemberwiseClone shares them).
            parameters = new Dictionary<string, float>(parameters);
            triggers = new HashSet<string>(triggers);
            if (current != null) current = new Running { name = current.name, data = current.data, time = current.time };
            if (next != null) next = new Running { name = next.name, data = next.data, time = next.time };
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                controller = value;
                next = null;
                current = value == null ? null : Enter(value.defaultState);
            }
        }

        private Running Enter(string name)
        {
            AnimatorControllerState data = controller == null ? null : controller.states.FirstOrDefault(s => s.name == name);
            return new Running { name = name ?? "", data = data };
        }

        // ---- Parameters ----

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value ? 1f : 0f;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetLookAtWeight(float weight)
        {
            lookAtWeight = weight;
        }

        public void SetLookAtPosition(Vector3 position)
        {
            lookAtPosition = position;
        }

        // ---- States ----

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Info(current);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return Info(next);
        }

        private static AnimatorStateInfo Info(Running state)
        {
            if (state == null) return new AnimatorStateInfo();
            return new AnimatorStateInfo(state.name, state.Length, state.time / state.Length);
        }

        private static void TickAll()
        {
            foreach (Animator animator in Engine.Running<Animator>())
            {
                if (animator.current != null) animator.Tick(Time.deltaTime * animator.speed);
            }
        }

        private void Tick(float dt)
        {
            if (next != null)
            {
                Advance(current, dt);
                Advance(next, dt);
                transitionTime += dt;
                if (transitionTime >= transitionDuration - 1e-4f)
                {
                    current = next;
                    next = null;
                }
                return;
            }
            Advance(current, dt);
            if (destroyed || controller == null) return;
            foreach (AnimatorControllerTransition t in controller.transitions)
            {
                if (t.from != "" && t.from != current.name) continue;
                if (t.to == current.name && t.from == "") continue;
                if (!Passes(t)) continue;
                if (!string.IsNullOrEmpty(t.parameter) && triggers.Contains(t.parameter)) triggers.Remove(t.parameter);
                Running target = Enter(t.to);
                if (t.duration <= 0f)
                {
                    current = target;
                }
                else
                {
                    next = target;
                    transitionTime = 0f;
                    transitionDuration = t.duration;
                }
                return;
            }
        }

        private bool Passes(AnimatorControllerTransition t)
        {
            bool noCondition = string.IsNullOrEmpty(t.parameter);
            if ((noCondition || t.hasExitTime) && current.time / current.Length < t.exitTime - 1e-4f) return false;
            if (noCondition) return true;
            float value;
            parameters.TryGetValue(t.parameter, out value);
            switch (t.mode)
            {
                case "If":
                    return triggers.Contains(t.parameter) || value != 0f;
                case "IfNot":
                    return value == 0f && !triggers.Contains(t.parameter);
                case "Greater":
                    return value > t.threshold;
                case "Less":
                    return value < t.threshold;
                case "Equals":
                    return value == t.threshold;
                case "NotEqual":
                    return value != t.threshold;
                default:
                    return false;
            }
        }

        // Moves a state's time on; a state that does not loop stops at its end. Fires the events passed.
        private void Advance(Running state, float dt)
        {
            float length = state.Length;
            float from = state.time;
            float to = from + dt;
            if (state.data != null && state.data.loop)
            {
                for (float lap = (float)Math.Floor(from / length) * length; lap < to && !destroyed; lap += length)
                {
                    Fire(state, from - lap, to - lap);
                }
            }
            else
            {
                Fire(state, from, Math.Min(to, length));
            }
            state.time = to;
        }

        private void Fire(Running state, float from, float to)
        {
            if (state.data == null) return;
            foreach (AnimationEvent e in state.data.events.ToList())
            {
                if (destroyed || owner == null) return;
                if ((e.time > from || (from == 0f && e.time == 0f)) && e.time <= to) Animation.Fire(gameObject, e);
            }
        }
    }
}
