// Stand-in for the game engine (not the engine): events. Listeners added with AddPersistentListener
// stand for those a scene holds: Instantiate copies them, pointed at the copy; runtime ones are not copied.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase {
        /// <summary>A scene's call: a method, and the object argument it is given, if any.</summary>
        [NonSerialized] internal List<(Delegate call, Object arg)> persistent = new List<(Delegate, Object)>();
        [NonSerialized] internal List<Delegate> runtime = new List<Delegate>();

        internal UnityEventBase cloneWith(Func<object, object> remap) {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (d, arg) in persistent)
                copy.persistent.Add((remap(d.Target) is Object t && !ReferenceEquals(t, d.Target) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d, (Object)remap(arg)));
            return copy;
        }

        protected void invoke(params object[] args) {
            foreach (var (d, arg) in persistent.ToList()) d.DynamicInvoke(arg is null ? args : new object[] { arg });
            foreach (var d in runtime.ToList()) d.DynamicInvoke(args);
        }

        /// <summary>A scene's call with an object argument, such as a GameObject of the same prefab.</summary>
        public void AddPersistentListener<T>(UnityAction<T> call, T argument) where T : Object { persistent.Add((call, argument)); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction call) { persistent.Add((call, null)); }
        public void Invoke() { invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add((call, null)); }
        public void Invoke(T0 arg0) { invoke(arg0); }
    }
}
