// Stand-in for the game engine (not the engine): the frame loop, object lifecycle, cloning and
// scene loading that the engine's player loop does. Host is the one entry the host program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
    public static class Host {
        internal class Call {
            public MonoBehaviour target; public string method; public float time;
            public Call(MonoBehaviour t, string m, float time) { target = t; method = m; this.time = time; }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Call> invokes = new List<Call>();
        internal static List<Coroutine> coroutines = new List<Coroutine>(), endOfFrame = new List<Coroutine>();
        static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        internal static bool loading;

        /// <summary>What the stand-in logged (messages, sounds, scene loads), oldest first.</summary>
        public static List<string> log = new List<string>();
        public static bool quit;
        public static string sceneName = "";

        internal static void write(string line) { log.Add(line); }

        /// <summary>Registers the builder that makes the scene of that name.</summary>
        public static void register(string scene, Action builder) { scenes[scene] = builder; }

        /// <summary>Marks an object the host builds as a prefab asset: no lifecycle, physics or queries.</summary>
        public static T asset<T>(T obj) where T : Object {
            var go = obj as GameObject ?? (obj as Component).gameObject;
            go.isAsset = true;
            return obj;
        }

        /// <summary>Drops every object and pending call, for a fresh start (tests).</summary>
        public static void reset() {
            foreach (var go in objects.ToList()) go.destroyed = true;
            objects.Clear(); invokes.Clear(); coroutines.Clear(); endOfFrame.Clear(); destroys.Clear();
            log.Clear(); scenes.Clear(); pendingScene = null; quit = false; sceneName = "";
            Time.reset();
            Input.reset();
            Physics2D.reset();
        }

        /// <summary>Unloads the scene (but objects kept with DontDestroyOnLoad) and builds the named one.</summary>
        public static void load(string scene) {
            if (!scenes.TryGetValue(scene, out var builder)) {
                Debug.LogError("Scene '" + scene + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            write("[scene] " + scene);
            foreach (var go in objects.ToList()) if (go.live && go.transform.parent == null && !go.keep) destroyNow(go);
            invokes.RemoveAll(c => !c.target);
            sceneName = scene;
            build(builder);
        }

        /// <summary>Runs a builder with the lifecycle held back, then wakes what it made, as a scene loads.</summary>
        public static void build(Action builder) {
            var before = new HashSet<GameObject>(objects);
            loading = true;
            try { builder(); } finally { loading = false; }
            foreach (var go in objects.ToList()) if (!before.Contains(go) && go.live && go.transform.parent == null && go.activeSelf) activate(go, true);
        }

        internal static void requestScene(string scene) { pendingScene = scene; }

        static IEnumerable<MonoBehaviour> behaviours() =>
            objects.ToList().Where(go => go.live && go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>().ToList());

        static bool runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.live && b.gameObject.activeInHierarchy;

        /// <summary>Runs one frame of dt real seconds.</summary>
        public static void frame(float dt = 1f / 60) {
            Time.advance(dt);
            foreach (var b in behaviours()) if (runs(b) && b.awoken && !b.started) { b.started = true; send(b, "Start"); }
            // FixedUpdate runs exactly once per frame with the frame's deltaTime and is skipped
            // when that is 0, whereas Unity runs it zero or more times per frame at a fixed
            // timestep.
            if (Time.deltaTime > 0) {
                foreach (var b in behaviours()) if (runs(b)) send(b, "FixedUpdate");
                Physics2D.step(Time.deltaTime);
            }
            foreach (var b in behaviours()) if (runs(b) && b.started) send(b, "Update");
            foreach (var c in invokes.ToList()) {
                if (c.time > Time.time || !invokes.Contains(c)) continue;
                invokes.Remove(c);
                if (c.target) send(c.target, c.method, true);
            }
            foreach (var c in coroutines.ToList()) { coroutines.Remove(c); resume(c); }
            foreach (var b in behaviours()) if (runs(b) && b.started) send(b, "LateUpdate");
            // Animators advance and fire their events after LateUpdate here, whereas Unity updates
            // animation between Update and LateUpdate.
            foreach (var a in objects.ToList().Where(go => go.live && go.activeInHierarchy).SelectMany(go => go.components.OfType<Animator>()).ToList())
                if (a.enabled && !a.destroyed) a.update(Time.deltaTime);
            // End-of-frame coroutines resume before this frame's due destroys here, whereas
            // Unity's WaitForEndOfFrame comes after rendering, when objects destroyed that frame
            // are already gone.
            foreach (var c in endOfFrame.ToList()) { endOfFrame.Remove(c); resume(c); }
            foreach (var d in destroys.ToList()) {
                if (d.time > Time.time) continue;
                destroys.Remove(d);
                if (d.obj) destroyNow(d.obj);
            }
            Input.endFrame();
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; load(s); }
        }

        internal static void destroyAt(Object obj, float time) { destroys.Add((obj, time)); }

        static void destroyNow(Object obj) {
            if (obj is GameObject go) {
                if (go.live && go.activeInHierarchy) activate(go, false);
                foreach (var child in go.transform.children.ToList()) destroyNow(child.gameObject);
                foreach (var c in go.components.OfType<MonoBehaviour>()) if (c.awoken) send(c, "OnDestroy");
                foreach (var c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            } else if (obj is Component c) {
                if (c is MonoBehaviour mb && mb.awoken) {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) send(mb, "OnDisable");
                    send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            } else obj.destroyed = true;
        }

        /// <summary>Awake (once) and OnEnable of a component whose object is active in the scene.</summary>
        internal static void wake(Component c) {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.awoken) { mb.awoken = true; send(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) send(mb, "OnEnable");
        }

        /// <summary>A hierarchy became active (wake each component) or inactive (OnDisable).</summary>
        internal static void activate(GameObject go, bool on) {
            if (on) {
                foreach (var c in go.components.ToList()) if (go.activeInHierarchy && !c.destroyed) wake(c);
            } else {
                foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) if (c.awoken && c.enabled) send(c, "OnDisable");
            }
            foreach (var child in go.transform.children.ToList()) if (child.gameObject.activeSelf) activate(child.gameObject, on);
        }

        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo find(Type type, string name) {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by name, as the engine does; an exception is logged, not thrown.</summary>
        internal static void send(Component target, string method, bool warn = false, object arg = null) {
            var m = find(target.GetType(), method);
            if (m == null) {
                if (warn) Debug.LogWarning("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            try {
                m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            } catch (TargetInvocationException e) {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Sends a message to every script of the object, enabled or not.</summary>
        internal static void sendAll(GameObject go, string method, object arg) {
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList()) if (!c.destroyed && c.awoken) send(c, method, false, arg);
        }

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine) {
            var c = new Coroutine { owner = owner, routine = routine };
            resume(c);
            return c;
        }

        static void resume(Coroutine c) {
            if (!c.owner || !c.owner.gameObject.activeInHierarchy) return;
            bool more;
            try { more = c.routine.MoveNext(); } catch (Exception e) { Debug.LogException(e); return; }
            // Any yielded value other than WaitForEndOfFrame, WaitForSeconds included, resumes on
            // the next frame, whereas Unity waits out WaitForSeconds and its other yield
            // instructions.
            if (more) (c.routine.Current is WaitForEndOfFrame ? endOfFrame : coroutines).Add(c);
        }

        // ---- Instantiate: clones the hierarchy, copies serialized fields, remaps inner references.

        internal static Object clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) {
            if (original is ScriptableObject so) {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                var m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [so] = copy };
                copyFields(so, copy, m);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var dst = cloneTree(src, map);
            foreach (var pair in map.ToList()) if (pair.Key is Component) copyFields(pair.Key, pair.Value, map);
            dst.name = src.name + "(Clone)";
            if (pos.HasValue) {
                dst.transform.SetParent(parent, true);
                dst.transform.position = pos.Value;
                dst.transform.rotation = rot.Value;
            } else if (worldStays) {
                dst.transform.position = src.transform.position;
                dst.transform.rotation = src.transform.rotation;
            } else dst.transform.SetParent(parent, false);
            if (dst.live && !loading && dst.activeInHierarchy) activate(dst, true);
            return (Object)map[original];
        }

        static GameObject cloneTree(GameObject src, Dictionary<object, object> map) {
            var dst = new GameObject(src.name, src.transform.GetType()) { tag = src.tag, layer = src.layer, isStatic = src.isStatic, m_Active = src.activeSelf };
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components.Skip(1)) {
                if (c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = dst;
                dst.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children) cloneTree(child.gameObject, map).transform.SetParent(dst.transform, false);
            return dst;
        }

        static IEnumerable<FieldInfo> serialized(Type type) {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
        }

        /// <summary>Gives empty serialized fields the value the engine's serializer would: "", [], new.</summary>
        internal static object fill(object obj, int depth) {
            foreach (var f in serialized(obj.GetType())) {
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (depth < 3 && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(obj, fill(Activator.CreateInstance(t), depth + 1));
            }
            return obj;
        }

        static void copyFields(object src, object dst, Dictionary<object, object> map) {
            foreach (var f in serialized(src.GetType())) {
                if (f.Name == "m_Name" && src is Component) continue;
                f.SetValue(dst, convert(f.GetValue(src), map));
            }
        }

        static object convert(object v, Dictionary<object, object> map) {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Events.UnityEventBase ev) return map[v] = ev.cloneWith(x => x != null && map.TryGetValue(x, out var to) ? to : x);
            if (v is Array a) {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                map[v] = arr;
                for (int i = 0; i < a.Length; i++) arr.SetValue(convert(a.GetValue(i), map), i);
                return arr;
            }
            // Any generic IList is copied element by element, whereas Unity's serializer keeps
            // only List<T> and arrays.
            if (v is IList list && v.GetType().IsGenericType) {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                map[v] = copy;
                foreach (var e in list) copy.Add(convert(e, map));
                return copy;
            }
            if ((v.GetType().Attributes & TypeAttributes.Serializable) != 0) {
                var copy = RuntimeHelpers.GetUninitializedObject(v.GetType());
                map[v] = copy;
                copyFields(v, copy, map);
                return copy;
            }
            return v;
        }
    }
}
