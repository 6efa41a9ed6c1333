// Stand-in for the game engine (not the engine): objects, game objects, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    /// <summary>A destroyed object compares equal to null and is false, as in the engine.</summary>
    public class Object {
        [SerializeField] string m_Name = "";
        internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static bool operator ==(Object a, Object b) {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        /// <summary>
        /// Unity's ToString gives the name followed by the type in parentheses; this stub gives the
        /// name alone.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Host.clone(original, null, true, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Host.clone(original, parent, true, position, rotation);

        /// <summary>Destroys at the end of this frame, or of the frame when t seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0) {
            if (obj is null) return;
            Host.destroyAt(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object obj) {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Unity applies this only to root objects and only warns when given a child; this stub
            // instead marks the root of whatever hierarchy the object sits in, so passing a child
            // keeps its whole tree.
            if (go != null) go.transform.root.gameObject.keep = true;
        }
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Host.fill(Activator.CreateInstance(typeof(T), true), 0);
    }

    public sealed class GameObject : Object {
        internal List<Component> components = new List<Component>();
        internal bool m_Active = true;
        internal bool isAsset, keep;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform)) { }
        internal GameObject(string name, Type transformType) {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.gameObject = this;
            components.Add(t);
            Host.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>In the scene: not destroyed and not under a prefab asset.</summary>
        internal bool live => !destroyed && !transform.root.gameObject.isAsset;

        public void SetActive(bool value) {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            if (was != activeInHierarchy && live && !Host.loading) Host.activate(this, value);
        }

        /// <summary>
        /// A tag that is not defined simply compares unequal here, whereas Unity reports an error
        /// for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            if (type == typeof(RectTransform)) {
                // A UI object: its transform becomes a RectTransform.
                var old = transform;
                var rt = new RectTransform { gameObject = this };
                rt.copyFrom(old);
                components[0] = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Host.fill(c, 0);
            components.Add(c);
            if (live && activeInHierarchy && !Host.loading) Host.wake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => all(typeof(T)).Cast<T>().ToArray();
        internal IEnumerable<Component> all(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
            var list = new List<T>();
            collect(list, includeInactive);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> result) { result.Clear(); collect(result, false); }
        void collect<T>(List<T> list, bool includeInactive) {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(all(typeof(T)).Cast<T>());
            foreach (var child in transform.children.ToList()) child.gameObject.collect(list, includeInactive);
        }
        /// <summary>
        /// Unity's parameterless GetComponentInParent skips inactive objects; this loop checks
        /// every object up the parent chain, active or not.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (var t = transform; t != null; t = t.parent) {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
    }

    public class Component : Object {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> result) => gameObject.GetComponentsInChildren(result);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component {
        [SerializeField] bool m_Enabled = true;
        public bool enabled {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.live && gameObject.activeInHierarchy) Host.send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Call(this, methodName, Time.time + time));
        public void CancelInvoke() => Host.invokes.RemoveAll(c => c.target == this);
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(c => c.target == this && c.method == methodName);
        public bool IsInvoking() => Host.invokes.Any(c => c.target == this);
        public bool IsInvoking(string methodName) => Host.invokes.Any(c => c.target == this && c.method == methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Host.startCoroutine(this, routine);
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }
    public class WaitForEndOfFrame { }

    public class Transform : Component {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();

        internal void copyFrom(Transform t) {
            m_LocalPosition = t.m_LocalPosition;
            m_LocalRotation = t.m_LocalRotation;
            m_LocalScale = t.m_LocalScale;
            _parent = t._parent;
            children = t.children;
            if (_parent != null) _parent.children[_parent.children.IndexOf(t)] = this;
            foreach (var c in children) c._parent = this;
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 lossyScale => _parent == null ? m_LocalScale : Vector3.Scale(_parent.lossyScale, m_LocalScale);
        public Quaternion rotation {
            get { return _parent == null ? m_LocalRotation : _parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = _parent == null ? value : inverse(_parent.rotation) * value; }
        }
        public Vector3 position {
            get { return _parent == null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward => rotation * Vector3.forward;

        static Quaternion inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static Vector3 safeDiv(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p) => safeDiv(inverse(rotation) * (p - position), lossyScale);

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public void SetParent(Transform p, bool worldPositionStays = true) {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                m_LocalScale = p == null ? scale : safeDiv(scale, p.lossyScale);
            }
        }
    }

    public class RectTransform : Transform {
        /// <summary>
        /// Both anchored positions are plain localPosition in this stub; Unity measures them from
        /// the anchors' reference point, so the two agree only when that point sits at the parent's
        /// pivot.
        /// </summary>
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
    }
}
