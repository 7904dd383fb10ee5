// The host side of the engine stand-in: what Unity's player does around the scripts. It keeps the
// scene's objects, sends the messages in Unity's order (Awake, OnEnable, Start, FixedUpdate, Update,
// OnDisable), runs coroutines and Invoke, clones for Instantiate, destroys at the end of the frame,
// loads the registered scenes, and takes the host's input and contacts. Once a frame, before Update,
// it raises BeforeUpdate, where the real-time stand-in hands on what came in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool endOfFrame;
    }

    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly HashSet<Object> toDestroy = new HashSet<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(GameObject, GameObject)> contacts = new List<(GameObject, GameObject)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        static int pendingScene = -1;
        static float fixedAccumulator;

        /// <summary>The exceptions the scripts threw, logged as Unity logs them; the frame goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        public static int CurrentScene { get; private set; } = -1;
        /// <summary>Raised just before a scene is left, so a host can show its last frame.</summary>
        public static event Action<int> SceneLeaving;
        /// <summary>Raised once a frame before Update: the real-time stand-in's rooms read what came in.</summary>
        public static event Action BeforeUpdate;

        // ---------- scenes ----------
        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        /// <summary>Clears every object and engine state and loads the scene (a fresh start of the player).</summary>
        public static void Boot(int scene)
        {
            CurrentScene = -1;
            toDestroy.Clear();
            contacts.Clear();
            Errors.Clear();
            QuitRequested = false;
            pendingScene = -1;
            fixedAccumulator = 0;
            Time.Reset();
            Input.Reset();
            SceneManager.pending = null;
            Load(scene);
        }

        internal static void RequestScene(int index) => pendingScene = index;

        static void UnloadAll()
        {
            foreach (GameObject go in roots.ToList())
                if (!go.isAsset) DestroyNow(go);
            roots.Clear();
        }

        static void Load(int index)
        {
            if (CurrentScene >= 0 && SceneLeaving != null) SceneLeaving(CurrentScene);
            UnloadAll();
            coroutines.Clear();
            invokes.Clear();
            live.Clear();
            CurrentScene = index;
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            foreach (GameObject go in roots.ToList())
                if (go.activeInHierarchy) Activate(go);
        }

        // ---------- objects ----------
        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        /// <summary>Host side: makes an object (with its children) a prefab asset, outside the scene.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            go.isAsset = true;
            roots.Remove(go);
            return go;
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject r in roots.ToList())
                foreach (GameObject g in Walk(r)) yield return g;
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
        }

        /// <summary>The n-th (from 1; from the end when negative) active object of that name, in scene order.</summary>
        public static GameObject Find(string name, int n = 1)
        {
            var found = SceneObjects().Where(g => g.name == name && g.activeInHierarchy && !g.destroyed).ToList();
            int i = n < 0 ? found.Count + n : n - 1;
            return i >= 0 && i < found.Count ? found[i] : null;
        }

        internal static IEnumerable<Object> AllObjects()
        {
            var seen = new HashSet<GameObject>();
            foreach (Component c in live)
                if (!c.destroyed) { seen.Add(c.gameObject); yield return c; }
            foreach (GameObject g in seen) yield return g;
        }

        internal static void ComponentAdded(Component c)
        {
            live.Add(c);
            if (loading || !c.gameObject.activeInHierarchy) return;
            c.EngineEnable();
            if (c is MonoBehaviour mb) Wake(mb);
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (loading || now == wasActive) return;
            if (now) Activate(go); else Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading || !b.gameObject.activeInHierarchy) return;
            if (b is MonoBehaviour mb)
            {
                if (b.enabled) { if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); } Send(mb, "OnEnable"); }
                else Send(mb, "OnDisable");
            }
            else if (b.enabled) b.EngineEnable(); else b.EngineDisable();
        }

        static void Activate(GameObject go)
        {
            if (!go.activeSelfValue || go.destroyed) return;
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (c.destroyed) continue;
                if (c is Behaviour b && !b.enabled && !(c is MonoBehaviour)) continue;
                c.EngineEnable();
                if (c is MonoBehaviour mb) Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (go.activeInHierarchy) Activate(child.gameObject);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelfValue) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed) continue;
                if (c is MonoBehaviour mb)
                {
                    coroutines.RemoveAll(r => r.owner == mb);
                    if (mb.enabled && mb.awoken) Send(mb, "OnDisable");
                }
                else c.EngineDisable();
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            toDestroy.Add(obj);
        }

        /// <summary>
        /// A destroyed script gets OnDisable here but never OnDestroy, which Unity sends to each
        /// destroyed script.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                MarkDestroyed(go);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled && mb.awoken) Send(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) { coroutines.RemoveAll(r => r.owner == mb); invokes.RemoveAll(i => i.owner == mb); }
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // ---------- messages ----------
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name + argCount);
            if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount);
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name if the script has it; an exception is logged, as Unity does.</summary>
        public static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Log(e); }
        }

        static IEnumerable<MonoBehaviour> Running() =>
            live.ToList().OfType<MonoBehaviour>().Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy);

        // ---------- the frame ----------
        public static void Frame()
        {
            Time.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Running()) if (mb.started) Send(mb, "FixedUpdate");
                Physics2DStep();
            }
            // Contacts are delivered once, after all of the frame's fixed steps have run. Unity
            // sends each collision and trigger message right after the physics step that produced
            // it, inside the fixed loop.
            foreach (var (a, b) in contacts.ToList()) Contact(a, b, true);
            contacts.Clear();
            RunStarts();
            Guard(() => BeforeUpdate?.Invoke());
            // Update is the only per-frame script message. LateUpdate, which Unity sends after
            // Update and the animators, is never sent here.
            foreach (MonoBehaviour mb in Running()) if (mb.started) Send(mb, "Update");
            ResumeCoroutines(false);
            foreach (Animator a in live.OfType<Animator>().ToList()) if (!a.destroyed) a.Tick();
            RunInvokes();
            ResumeCoroutines(true);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            live.RemoveAll(c => c.destroyed);
            SceneManager.Advance();
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                Load(s);
            }
        }

        public static void Frames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Frame(); }
        public static void Seconds(float s) => Frames((int)Math.Ceiling(s * 60 - 1e-3));

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Running())
                if (!mb.started) { mb.started = true; Send(mb, "Start"); }
        }

        static void Physics2DStep()
        {
            foreach (Rigidbody2D rb in live.OfType<Rigidbody2D>().ToList())
                if (!rb.destroyed && rb.simulated && rb.gameObject.activeInHierarchy) rb.Step(Time.fixedDeltaTime);
        }

        // ---------- coroutines and Invoke ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            object y = c.routine.Current;
            c.endOfFrame = y is WaitForEndOfFrame;
            // Other yielded values, such as a nested Coroutine or WaitForFixedUpdate, only set the
            // resume time to now, so the routine goes on at the next pass without waiting. Unity
            // instead waits for the nested routine to end, or for the next fixed step.
            c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : Time.time;
            if (y == null) c.resumeAt = Time.time + 1e-6f;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c) || c.endOfFrame != endOfFrame) continue;
                if (endOfFrame || Time.time >= c.resumeAt - 1e-5f) Step(c);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour mb) => coroutines.RemoveAll(c => c.owner == mb);

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Time.time + delay));

        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Exists(i => i.owner == owner && i.method == method);

        static void RunInvokes()
        {
            foreach (var i in invokes.ToList())
            {
                if (Time.time < i.at - 1e-5f || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!i.owner.destroyed) Send(i.owner, i.method);
            }
        }

        // ---------- contacts and clicks from the host ----------
        static Collider2D ColliderOf(GameObject go)
        {
            Collider2D own = go.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.destroyed);
            if (own != null) return own;
            foreach (Transform child in go.transform.children)
            {
                if (!child.gameObject.activeInHierarchy) continue;
                Collider2D c = ColliderOf(child.gameObject);
                if (c != null) return c;
            }
            return null;
        }

        static Rigidbody2D BodyOf(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }

        /// <summary>Objects a and b touch in the coming frame's physics step: OnTriggerEnter2D where a collider is a
        /// trigger, else OnCollisionEnter2D. False when either has no enabled collider, is inactive, or its body is not simulated.</summary>
        public static bool Hit(GameObject a, GameObject b)
        {
            if (Contact(a, b, false)) { contacts.Add((a, b)); return true; }
            return false;
        }

        static bool Contact(GameObject a, GameObject b, bool deliver)
        {
            if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy) return false;
            Collider2D ca = ColliderOf(a), cb = ColliderOf(b);
            if (ca == null || cb == null) return false;
            Rigidbody2D ra = BodyOf(ca.gameObject), rb = BodyOf(cb.gameObject);
            // Neither object needs a body here. Unity reports a 2D contact only where at least one
            // of the two has a Rigidbody2D.
            if ((ra != null && !ra.simulated) || (rb != null && !rb.simulated)) return false;
            bool trigger = ca.isTrigger || cb.isTrigger;
            if (!deliver) return true;
            Deliver(ca, cb, ra, trigger);
            Deliver(cb, ca, rb, trigger);
            return true;
        }

        static void Deliver(Collider2D self, Collider2D other, Rigidbody2D body, bool trigger)
        {
            var targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (GameObject t in targets)
                foreach (MonoBehaviour mb in t.components.OfType<MonoBehaviour>().ToList())
                {
                    // Disabled scripts are skipped here. Unity sends collision and trigger
                    // messages to disabled scripts too.
                    if (mb.destroyed || !mb.isActiveAndEnabled) continue;
                    if (trigger) Send(mb, "OnTriggerEnter2D", other);
                    else Send(mb, "OnCollisionEnter2D", new Collision2D(other));
                }
        }

        /// <summary>Sends a mouse message (OnMouseDown, OnMouseEnter, OnMouseExit, OnMouseOver) to the object's scripts.</summary>
        public static void Mouse(GameObject go, string message)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
        }

        // ---------- Instantiate ----------
        internal static T Clone<T>(T original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            var cloner = new Cloner();
            GameObject copy = cloner.CopyTree(source, null);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldSpace);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            cloner.CopyAllFields();
            if (!loading && copy.activeInHierarchy) Activate(copy);
            return original is Component ? (T)(object)cloner.Map(original) : (T)(object)copy;
        }

        public class Cloner
        {
            readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            readonly List<(Component from, Component to)> pairs = new List<(Component, Component)>();

            internal GameObject CopyTree(GameObject src, Transform parent)
            {
                bool wasLoading = loading;
                loading = true;
                var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
                go.activeSelfValue = src.activeSelfValue;
                loading = wasLoading;
                map[src] = go;
                map[src.transform] = go.transform;
                go.transform.localPosition = src.transform.localPosition;
                go.transform.localRotation = src.transform.localRotation;
                go.transform.localScale = src.transform.localScale;
                if (parent != null)
                {
                    roots.Remove(go);
                    go.transform.parentValue = parent;
                    parent.children.Add(go.transform);
                }
                foreach (Component c in src.components)
                {
                    if (c is Transform || c.destroyed) continue;
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.Attach(go);
                    go.components.Add(n);
                    live.Add(n);
                    map[c] = n;
                    pairs.Add((c, n));
                }
                foreach (Transform child in src.transform.children)
                    if (!child.destroyed) CopyTree(child.gameObject, go.transform);
                return go;
            }

            internal void CopyAllFields()
            {
                foreach (var (from, to) in pairs)
                {
                    to.CopyFrom(from, this);
                    if (from is Behaviour fb) ((Behaviour)to).SetEnabledSilently(fb.enabled);
                }
            }

            public Object Map(Object o) => o != null && map.TryGetValue(o, out Object m) ? m : o;

            /// <summary>Copies what Unity serializes: for scripts their public fields
            /// of serializable types; for the engine's own components every field.</summary>
            public void CopyFields(object from, object to)
            {
                bool engineType = from.GetType().Assembly == typeof(Engine).Assembly;
                for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsNotSerialized || f.IsInitOnly && !engineType) continue;
                        // Only public script fields are copied, so a private field marked
                        // SerializeField keeps its default in the clone. Unity copies such fields
                        // on Instantiate.
                        if (!engineType && !f.IsPublic) continue;
                        if (!engineType && !Serializable(f.FieldType)) continue;
                        f.SetValue(to, Value(f.GetValue(from)));
                    }
                }
            }

            static bool Serializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
                if (t.IsArray) return Serializable(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
                if (t.Assembly == typeof(Engine).Assembly) return true;
                return t.IsDefined(typeof(SerializableAttribute)) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
            }

            public object Value(object v)
            {
                switch (v)
                {
                    case null: return null;
                    case Object o: return Map(o);
                    case string s: return s;
                    case Delegate d: return d;
                    case Array a:
                        {
                            Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                            for (int i = 0; i < a.Length; i++) copy.SetValue(Value(a.GetValue(i)), i);
                            return copy;
                        }
                    case IList list when v.GetType().IsGenericType:
                        {
                            var copy = (IList)Activator.CreateInstance(v.GetType());
                            foreach (object e in list) copy.Add(Value(e));
                            return copy;
                        }
                    case Events.UnityEventBase e: return e.CloneWith(this);
                }
                Type t = v.GetType();
                if (t.IsValueType || t.IsPrimitive) return v;
                if (t.Assembly == typeof(Engine).Assembly || t.IsDefined(typeof(SerializableAttribute)))
                {
                    object copy = Activator.CreateInstance(t, true);
                    CopyFields(v, copy);
                    return copy;
                }
                return v;
            }
        }
    }
}
