// Stand-in for the Unity player loop (Unity engine): keeps the loaded objects, runs the lifecycle messages,
// coroutines, Invoke and Destroy on a simulated fixed-step clock, and loads scenes through builders that the
// host registers in place of scene files. Not a Unity type: the host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly HashSet<MonoBehaviour> enabledNotified = new HashSet<MonoBehaviour>();
        static readonly List<GameObject> pendingSync = new List<GameObject>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static int deferDepth;
        static GameObject prefabRoot;
        internal static string pendingScene;
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

        /// <summary>Exceptions thrown by game code inside messages and coroutines (logged, as Unity does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        internal static event Action FixedStep;
        internal static event Action Updated;
        internal static event Action FrameEnded;
        internal static event Action Resetting;
        public static string ActiveScene { get; internal set; } = "";

        // ---- host API ----
        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        /// <summary>An inactive holder for prefabs: neither awake nor found, never unloaded.</summary>
        public static Transform PrefabRoot
        {
            get
            {
                if (!prefabRoot)
                {
                    prefabRoot = new GameObject("[Prefabs]");
                    prefabRoot.SetActive(false);
                    prefabRoot.dontDestroy = true;
                }
                return prefabRoot.transform;
            }
        }

        /// <summary>Builds objects as a scene file would: Awake and OnEnable run after the builder has set every field.</summary>
        public static void Build(Action builder)
        {
            Defer();
            try { builder(); } finally { Undefer(); }
        }

        public static void LoadSceneNow(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in gameObjects.Where(g => g.transform.parent == null && !g.dontDestroy).ToArray()) DestroyNow(go);
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            Build(builder);
            SceneManagement.SceneManager.RaiseLoaded();
        }

        public static void Frame()
        {
            Time.Advance();
            // FixedStep subscribers run exactly once per frame, and Frame itself sends no
            // FixedUpdate message to behaviours. Unity may run zero or several fixed steps per
            // frame and calls FixedUpdate in each.
            FixedStep?.Invoke();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled && mb.awoken && !mb.started)
                {
                    mb.started = true;
                    CallMessage(mb, "Start", null);
                }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled && mb.started) CallMessage(mb, "Update", null);
            RunInvokes();
            RunCoroutines(false);
            Updated?.Invoke();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isActiveAndEnabled && mb.started) CallMessage(mb, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToArray())
            {
                destroyQueue.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
            FrameEnded?.Invoke();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
                foreach (AsyncOperation op in pendingOps.ToArray()) { pendingOps.Remove(op); op.Complete(); }
            }
        }

        public static void Frames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }
        public static void RunSeconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-5f && !QuitRequested) Frame();
        }
        /// <summary>Runs frames until the condition holds (true) or the frame limit is reached (false).</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Unloads everything (DontDestroyOnLoad too), restarts the clock and reseeds Random: a fresh player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            gameObjects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            enabledNotified.Clear(); pendingSync.Clear(); pendingOps.Clear(); Exceptions.Clear();
            deferDepth = 0; pendingScene = null; prefabRoot = null; QuitRequested = false; ActiveScene = "";
            Time.ResetClock();
            Random.InitState(Random.DefaultSeed);
            Resetting?.Invoke();
        }

        // ---- registry ----
        internal static void Register(GameObject go) => gameObjects.Add(go);
        internal static IEnumerable<GameObject> AllGameObjects() => gameObjects.Where(g => g && !IsPrefab(g));
        internal static IEnumerable<GameObject> Roots() => AllGameObjects().Where(g => g.transform.parent == null);
        static bool IsPrefab(GameObject g) => prefabRoot && g.transform.root == prefabRoot.transform;
        internal static void MarkDontDestroy(GameObject go) => go.dontDestroy = true;

        internal static IEnumerable<T> FindAll<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>();
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(type))
                return ScriptableObject.live.Where(s => s && type.IsInstanceOfType(s));
            var found = new List<Object>();
            foreach (GameObject g in AllGameObjects().ToArray())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                else found.AddRange(g.Live.Where(type.IsInstanceOfType));
            }
            return found;
        }

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (go.activeInHierarchy) Sync(go, false);
            }
            return c;
        }

        // ---- activation ----
        public static void Defer() => deferDepth++;
        public static void Undefer()
        {
            if (--deferDepth > 0) return;
            while (pendingSync.Count > 0)
            {
                GameObject[] batch = pendingSync.ToArray();
                pendingSync.Clear();
                foreach (GameObject go in batch) SyncTree(go);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive) { if (wasActive != go.activeInHierarchy) Sync(go, true); }
        internal static void ParentChanged(GameObject go, bool wasActive) { if (wasActive != go.activeInHierarchy) Sync(go, true); }
        internal static void EnabledChanged(Behaviour b) { if (b is MonoBehaviour && b.gameObject && b.gameObject.activeInHierarchy) Sync(b.gameObject, false); }

        static void Sync(GameObject go, bool tree)
        {
            if (deferDepth > 0) { if (!pendingSync.Contains(go)) pendingSync.Add(go); return; }
            if (tree) SyncTree(go);
            else foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Sync(mb);
        }

        static void SyncTree(GameObject go)
        {
            if (!go) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Sync(mb);
            foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.gameObject);
        }

        static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake", null);
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            bool on = active && mb.enabled;
            if (on && !enabledNotified.Contains(mb))
            {
                enabledNotified.Add(mb);
                CallMessage(mb, "OnEnable", null);
            }
            else if (!on && enabledNotified.Contains(mb))
            {
                enabledNotified.Remove(mb);
                CallMessage(mb, "OnDisable", null);
            }
            if (!active) StopCoroutine(mb, c => true);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            // A ScriptableObject destroyed with no delay goes at once here, unlike Unity, which
            // always delays Destroy until after the current Update loop. Other objects wait in
            // destroyQueue until the end of Frame.
            if (obj is ScriptableObject && t <= 0) { DestroyNow(obj); return; }
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                    foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                    go.transform.parent?.children.Remove(go.transform);
                    go.destroyed = true;
                    gameObjects.Remove(go);
                    break;
                // Destroying a Transform removes its whole GameObject here. Unity refuses to
                // destroy a Transform component and logs an error instead.
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                case ScriptableObject so:
                    CallMessage(so, "OnDisable", null);
                    CallMessage(so, "OnDestroy", null);
                    so.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (enabledNotified.Remove(mb)) CallMessage(mb, "OnDisable", null);
                if (mb.awoken) CallMessage(mb, "OnDestroy", null);
                StopCoroutine(mb, x => true);
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.mb == mb);
            }
            c.destroyed = true;
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methodCache.TryGetValue((type, name, argCount), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
            methodCache[(type, name, argCount)] = found;
            return found;
        }

        /// <summary>Calls a message method by name, private ones too; IEnumerator results run as coroutines.</summary>
        internal static bool CallMessage(object target, string name, object value)
        {
            MethodInfo m = value != null ? FindMethod(target.GetType(), name, 1) : null;
            m ??= FindMethod(target.GetType(), name, 0);
            if (m == null && value == null) m = FindMethod(target.GetType(), name, 1);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); }
            return true;
        }

        public static void Report(Exception ex)
        {
            Exceptions.Add(ex);
            Debug.LogException(ex);
        }

        // ---- invoke ----
        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat) => invokes.Add((mb, method, Time.time + time, repeat));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.mb == mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) => invokes.Any(i => i.mb == mb && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.at > Time.time + 1e-5f) continue;
                invokes.Remove(inv);
                if (!inv.mb) continue;
                if (inv.repeat > 0) invokes.Add((inv.mb, inv.method, inv.at + inv.repeat, inv.repeat));
                // A method name with no matching method is skipped silently here, because
                // CallMessage then returns false. Unity logs an error saying the Invoke couldn't
                // be called.
                CallMessage(inv.mb, inv.method, null);
            }
        }

        // ---- coroutines ----
        static readonly object NextFrame = new object();
        static readonly object EndOfFrame = new object();

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var c = new Coroutine { owner = mb, routine = routine };
            c.stack.Push(routine);
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                c.done = true;
                return c;
            }
            mb.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in mb.coroutines.Where(which).ToArray()) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
            coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Report(ex); Finish(c); return; }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                c.waitingFor = NextFrame;
                c.yieldFrame = Time.frameCount;
                switch (y)
                {
                    case null: return;
                    case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; c.waitingFor = w; return;
                    case WaitForEndOfFrame: c.waitingFor = EndOfFrame; return;
                    case Coroutine other: if (other.done) continue; c.waitingFor = other; return;
                    case AsyncOperation op: if (op.isDone) continue; c.waitingFor = op; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: return;
                }
            }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case WaitForSeconds: return Time.time >= c.resumeAt - 1e-5f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return c.waitingFor == NextFrame && c.yieldFrame < Time.frameCount;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (endOfFrame ? c.waitingFor == EndOfFrame : c.waitingFor != EndOfFrame && Ready(c)) Step(c);
            }
        }
    }
}
