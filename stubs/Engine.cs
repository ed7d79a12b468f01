// Stand-in for the Unity engine's object model and player loop (not the real engine): GameObjects,
// components, lifecycle messages, coroutines, Invoke, destruction and scene loading, run frame by
// frame by the start (host/) or a test. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Engine.Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Clone(original, null, position, rotation); }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj) { ((obj as GameObject) ?? (obj as Component).gameObject).transform.Root().gameObject.keep = true; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // An asset whose only constructor takes arguments starts from zeroed fields.
            return typeof(T).GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance<T>()
                : (T)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(T));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true, prefab, keep, dying;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c) { c.gameObject = this; c.name = name; components.Add(c); }

        public bool activeSelf { get { return activeSelf_; } }
        public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public GameObject gameObject { get { return this; } }

        public void SetActive(bool value)
        {
            activeSelf_ = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T[] GetComponentsInChildren<T>()
        {
            return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SendMessage(string methodName) { SendMessage(methodName, null, false); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true); }
        void SendMessage(string methodName, object value, bool hasValue)
        {
            bool received = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = (hasValue ? Engine.Method(mb.GetType(), methodName, 1) : null) ?? Engine.Method(mb.GetType(), methodName, 0);
                if (m == null) continue;
                received = true;
                Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, so a path such as "Parent/Child" finds nothing here
            // unless one object has exactly that name; Unity's Find follows such paths through the
            // hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.dying);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that was never defined gives an empty array here, the same as a tag no object
            // uses, while Unity throws for an undefined tag.
            return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.dying).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;
        public bool enabled { get { return enabled_; } set { enabled_ = value; if (gameObject != null) Engine.Sync(gameObject); } }
        public bool isActiveAndEnabled { get { return enabled_ && gameObject.activeInHierarchy; } }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wakeTime;
        internal int wakeFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        /// <summary>
        /// The routine starts and takes its first step even on an inactive object, which Unity
        /// refuses with an error. Here it keeps running until it is stopped or until a Sync sees
        /// the object inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Pending { owner = this, method = methodName, time = Time.time + time }); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(p => p.owner == (object)this && p.method == methodName); }
    }

    /// <summary>The player loop: the start and the tests run frames through it.</summary>
    public static class Engine
    {
        internal class Pending { public MonoBehaviour owner; public string method; public float time; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Builds the named scene's objects; set by the start.</summary>
        public static Action<string> sceneBuilder;
        /// <summary>Every line the engine reports (logs, sounds, host calls, scene loads).</summary>
        public static readonly List<string> output = new List<string>();
        public static Action<string> print;
        public static string sceneName;
        public static int frame;
        static string pendingScene;
        static bool loading;

        public static void Report(string line)
        {
            output.Add(line);
            if (print != null) print(line);
        }

        /// <summary>Drops every object, including kept ones, and restarts time; then loads a scene.</summary>
        public static void Reset(string scene)
        {
            foreach (var g in objects.ToArray()) Kill(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear(); output.Clear();
            Time.time = Time.deltaTime = 0; Time.timeScale = 1; frame = 0;
            Input.Clear(); Physics.contacts.Clear();
            Application.quit = false;
            Load(scene);
        }

        public static void LoadScene(string name) { pendingScene = name; }

        static void Load(string name)
        {
            foreach (var g in objects.ToArray()) if (!g.transform.Root().gameObject.keep) Kill(g);
            sceneName = name;
            Report("scene: " + name);
            loading = true;
            try { sceneBuilder(name); }
            finally { loading = false; }
            foreach (var g in objects.ToArray()) if (g.transform.parent == null) Sync(g);
        }

        /// <summary>Marks a built object as a template: it gets no lifecycle calls and is not in the scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var t in go.transform.Tree()) { t.gameObject.prefab = true; objects.Remove(t.gameObject); }
            return go;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0 && !Application.quit; n--) Frame();
        }

        public static void Frame()
        {
            frame++;
            // Each frame lasts exactly timeScale/60 seconds, so Run(1) at timeScale 1 steps 60
            // frames and moves Time.time forward by 1. Unity's deltaTime follows the measured
            // frame time instead.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Starts();
            Physics.Triggers();
            // Objects taken from a pool by a trigger message start now and move in this Update.
            Starts();
            Message("Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && frame >= c.wakeFrame && Time.time >= c.wakeTime) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var p in invokes.Where(p => Time.time >= p.time).ToArray())
            {
                invokes.Remove(p);
                if (p.owner != null) Call(p.owner, Method(p.owner.GetType(), p.method, 0), null);
            }
            Message("LateUpdate");
            Input.EndFrame();
            EndOfFrame();
        }

        /// <summary>Start for every behaviour that became active since the last call.</summary>
        static void Starts()
        {
            foreach (var mb in Behaviours().Where(b => !b.started).ToArray())
            {
                if (!mb.live || mb.gameObject.dying) continue;
                mb.started = true;
                var r = Call(mb, Method(mb.GetType(), "Start", 0), null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
        }

        internal static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                var g = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (!g.destroyed) { g.transform.SetParent(null, false); Kill(g); }
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                Load(name);
                EndOfFrame();
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        /// <summary>Sends a lifecycle message to every running behaviour.</summary>
        public static void Message(string method, params object[] args)
        {
            foreach (var mb in Behaviours().ToArray())
                if (mb.live && mb.started && !mb.gameObject.dying)
                    Call(mb, Method(mb.GetType(), method, args.Length), args.Length > 0 ? args : null);
        }

        internal static MethodInfo Method(Type t, string name, int parameters)
        {
            if (methods.TryGetValue((t, name, parameters), out var m)) return m;
            for (var c = t; c != null && m == null && c != typeof(MonoBehaviour); c = c.BaseType)
                m = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            return methods[(t, name, parameters)] = m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report("exception: " + e.InnerException); return null; }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report("exception: " + e); more = false; }
            if (!more) { c.done = true; return; }
            // Any yielded value other than WaitForSeconds resumes on the next frame, including
            // null, a Coroutine or a nested IEnumerator, and a yielded IEnumerator is never run.
            // Unity waits for a yielded coroutine or enumerator to finish.
            var w = c.routine.Current as WaitForSeconds;
            c.wakeTime = w != null ? Time.time + w.seconds : 0;
            c.wakeFrame = frame + 1;
        }

        /// <summary>Brings the behaviours under go in line with their active and enabled state.</summary>
        internal static void Sync(GameObject go)
        {
            if (loading || go.prefab || go.destroyed) return;
            foreach (var t in go.transform.Tree().ToArray())
            {
                bool active = t.gameObject.activeInHierarchy;
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (active && !mb.awoken) { mb.awoken = true; Call(mb, Method(mb.GetType(), "Awake", 0), null); }
                    bool on = active && mb.enabled && !mb.destroyed;
                    if (on && !mb.live) { mb.live = true; Call(mb, Method(mb.GetType(), "OnEnable", 0), null); }
                    else if (!on && mb.live) { mb.live = false; Call(mb, Method(mb.GetType(), "OnDisable", 0), null); }
                    if (!active) foreach (var c in coroutines) if (c.owner == mb) c.done = true;
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is Component c && !(c is Transform))
            {
                // A component is removed at once and gets no OnDestroy. Unity defers every Destroy
                // to the end of the frame and calls OnDestroy on a destroyed behaviour that had
                // been active.
                if (c is MonoBehaviour mb && mb.live) { mb.live = false; Call(mb, Method(mb.GetType(), "OnDisable", 0), null); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            var go = obj as GameObject;
            if (go == null || go.prefab) return;
            foreach (var t in go.transform.Tree()) t.gameObject.dying = true;
            toDestroy.Add(go);
        }

        static void Kill(GameObject go)
        {
            foreach (var t in go.transform.Tree().ToArray())
            {
                var g = t.gameObject;
                if (g.destroyed) continue;
                g.activeSelf_ = false;
                Sync(g);
                foreach (var mb in g.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray()) Call(mb, Method(mb.GetType(), "OnDestroy", 0), null);
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
                objects.Remove(g);
                invokes.RemoveAll(p => p.owner != null && p.owner.gameObject == g);
            }
        }

        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = (original as GameObject) ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            var copy = CloneTree(src, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
            loading = wasLoading;
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Sync(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf_ = src.activeSelf_ };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Assembly == typeof(Engine).Assembly;
                    if (engineField || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            var t = v.GetType();
            if (v is Object || t.IsValueType || v is string || v is Delegate) return v;
            // The new dictionary shares the old one's keys and values. Unity's serializer keeps no
            // dictionary field, so a Unity clone holds only what the field's initializer creates.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, v);
            if (v is Array a)
            {
                var b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList list)
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in list) l.Add(Map(e, map));
                return l;
            }
            // An instance of a class without [Serializable] is shared by the original and the
            // clone here. Unity does not serialize such a field, so its clone keeps the
            // initializer's value.
            if (!t.IsSerializable) return v;
            var o = Activator.CreateInstance(t, true);
            CopyFields(v, o, t, map);
            return o;
        }
    }
}
