// Stand-in for the game engine (not the engine): an animator with the named states the host adds,
// their behaviours and animation events. Nothing is drawn; only time, state switches and events run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class StateMachineBehaviour : ScriptableObject {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public bool IsName(string name) => name != null && (this.name == name || "Base Layer." + this.name == name);
    }

    public class Animator : Behaviour {
        [Serializable]
        internal class AnimState {
            public string name;
            public float length;
            public bool loop;
            public StateMachineBehaviour[] behaviours;
            public List<AnimEvent> events = new List<AnimEvent>();
        }

        [Serializable]
        internal class AnimEvent {
            public float time;
            public string method;
        }

        [SerializeField] List<AnimState> states = new List<AnimState>();
        AnimState current;
        float time;
        string pending;
        Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>Host only: adds a state; the first one added is the default state.</summary>
        public void addState(string name, float length, bool loop, params StateMachineBehaviour[] behaviours) {
            states.Add(new AnimState { name = name, length = length, loop = loop, behaviours = behaviours });
        }

        /// <summary>Host only: at that time of the state, the method is sent to this object's scripts.</summary>
        public void addEvent(string state, float time, string method) {
            var s = states.FirstOrDefault(x => x.name == state) ?? throw new ArgumentException("Animator has no state " + state);
            s.events.Add(new AnimEvent { time = time, method = method });
        }

        /// <summary>Switches at the next update; the last request of a frame wins.</summary>
        public void Play(string stateName) {
            if (states.Any(s => s.name == stateName)) pending = stateName;
            else Debug.LogWarning("Animator.GotoState: State could not be found");
        }
        /// <summary>
        /// The transition duration is ignored and the switch happens at once, whereas Unity blends
        /// from the old state over that time.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);

        /// <summary>
        /// A parameter name the animator does not define is stored, or read as 0, with no warning
        /// here, whereas Unity logs that the parameter does not exist.
        /// </summary>
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour =>
            states.SelectMany(s => s.behaviours).OfType<T>().Distinct().ToArray();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => info(current);

        /// <summary>
        /// Time wraps back on each loop, so normalizedTime of a looping state stays below 1 here,
        /// whereas Unity's keeps growing past 1 with the loop count.
        /// </summary>
        AnimatorStateInfo info(AnimState s) => s == null ? new AnimatorStateInfo() :
            new AnimatorStateInfo { name = s.name, length = s.length, normalizedTime = s.length > 0 ? time / s.length : 0 };

        void each(AnimState s, Action<StateMachineBehaviour, AnimatorStateInfo> call) {
            var i = info(s);
            foreach (var b in s.behaviours) {
                try { call(b, i); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal void update(float dt) {
            if (dt == 0 || states.Count == 0) return;
            string next = pending ?? (current == null ? states[0].name : null);
            pending = null;
            bool entered = false;
            if (next != null && next != current?.name) {
                if (current != null) each(current, (b, i) => b.OnStateExit(this, i, 0));
                current = states.First(s => s.name == next);
                time = 0;
                entered = true;
                each(current, (b, i) => b.OnStateEnter(this, i, 0));
            } else each(current, (b, i) => b.OnStateUpdate(this, i, 0));

            // Advance, firing each event whose time is crossed; a looping state wraps and fires again.
            var s = current;
            float from = time;
            time += dt;
            while (true) {
                float end = s.loop ? Math.Min(time, s.length) : time;
                foreach (var e in s.events.ToList())
                    if ((entered ? e.time >= from : e.time > from) && e.time <= end) Host.sendAll(gameObject, e.method, null);
                if (!s.loop || s.length <= 0 || time < s.length) break;
                time -= s.length;
                from = 0;
                entered = true;
            }
            if (!s.loop) time = Math.Min(time, s.length);
        }
    }
}
