// Stand-in for the Unity player loop: scene registry, messages, coroutines, Invoke, deferred Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string MissingScene;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Animation> animations = new List<Animation>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        static string pendingLoad;
        static AsyncOperation pendingAsync;
        static bool dirty;

        sealed class Invocation { public MonoBehaviour owner; public string name; public double due; public float repeat; public bool dead; }

        public static void Reset(string dataPath)
        {
            foreach (GameObject go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear(); behaviours.Clear(); unstarted.Clear(); cameras.Clear(); animations.Clear();
            coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
            pendingLoad = null; pendingAsync = null; MissingScene = null;
            Resources.ClearCache();
            Physics.ResetState();
            Time.ResetState();
            Application.ResetState(dataPath);
            PlayerPrefs.Reload();
        }

        public static void Run(float seconds, float deltaTime = 1f / 45f)
        {
            double end = Time.realtime + seconds - deltaTime * 1e-3;
            while (Time.realtime < end) Frame(deltaTime);
        }

        public static void Frame(float deltaTime = 1f / 45f)
        {
            Time.BeginFrame(deltaTime);
            ApplyLoads();
            RunStarts();
            // FixedUpdate runs exactly once per frame here whenever timeScale is above zero,
            // whatever the ratio of frame time to fixedDeltaTime. Unity instead runs it zero or
            // more times per frame to keep pace with scaled time, so physics-rate code sees a
            // different call count.
            if (Time.timeScale > 0f)
            {
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Dispatch(m => m.FixedUpdate);
                Time.deltaTime = dt;
            }
            Dispatch(m => m.Update);
            foreach (Animation a in animations.ToArray())
                if (!a.destroyed && a.enabled && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTime);
            RunCoroutines(false);
            RunInvokes();
            Dispatch(m => m.LateUpdate);
            RunCoroutines(true);
            RunDestroys();
            if (dirty) Compact();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null && !go.dontDestroy) DestroyNow(go, true);
            Application.loadedLevelName = name;
            Compact();
            // Root objects are destroyed before the lookup, so an unregistered name leaves an
            // empty scene and only records MissingScene. Unity instead logs that the scene cannot
            // be loaded and keeps the current one.
            if (Scenes.TryGetValue(name, out Action build)) { MissingScene = null; build(); }
            else MissingScene = name;
        }

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingLoad = op == null ? name : null;
            pendingAsync = op;
        }

        static void ApplyLoads()
        {
            if (pendingLoad != null)
            {
                string n = pendingLoad;
                pendingLoad = null;
                Guard(() => LoadScene(n));
            }
            AsyncOperation op = pendingAsync;
            if (op == null) return;
            // Progress here climbs by a fixed 0.3 per frame, reading 0.3, 0.6 and 0.9 over three
            // frames. The load then happens on the next frame that has allowSceneActivation set.
            // In Unity progress follows real loading work, though it too holds at 0.9 until
            // activation is allowed.
            if (op.progressValue < 0.9f) op.progressValue = Math.Min(0.9f, op.progressValue + 0.3f);
            else if (op.allowSceneActivation)
            {
                pendingAsync = null;
                Guard(() => LoadScene(op.sceneName));
                op.progressValue = 1f;
                op.done = true;
            }
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- registry and lifecycle ----

        internal static void AddToScene(GameObject go)
        {
            if (go.inScene) return;
            go.inScene = true;
            objects.Add(go);
            foreach (Component c in go.components) Register(c);
            foreach (Transform child in go.transform.children) AddToScene(child.gameObject);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Camera cam) cameras.Add(cam);
            else if (c is Animation an) animations.Add(an);
        }

        // Awake and OnEnable for a GameObject that became active, and for its active children.
        internal static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Awaken(mb);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Awaken(child.gameObject);
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                unstarted.Add(mb);
                CallMessage(mb, Msgs(mb).Awake);
            }
            if (mb.enabled && !mb.enableSignaled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableSignaled = true;
                CallMessage(mb, Msgs(mb).OnEnable);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (!go.inScene) return;
            if (active) Awaken(go);
            else Deactivate(go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb, null);
                if (mb.enableSignaled)
                {
                    mb.enableSignaled = false;
                    CallMessage(mb, Msgs(mb).OnDisable);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Awaken(mb);
            else if (mb.enableSignaled)
            {
                mb.enableSignaled = false;
                CallMessage(mb, Msgs(mb).OnDisable);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in unstarted.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.enabled || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    object r = CallMessage(mb, Msgs(mb).Start);
                    if (r is IEnumerator e) StartCoroutine(mb, e, "Start");
                }
                if (!any) break;
            }
            unstarted.RemoveAll(mb => mb.started || mb.destroyed);
        }

        static void Dispatch(Func<MessageTable, MethodInfo> pick)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || mb.destroyed || !mb.enabled || !mb.go.activeInHierarchy) continue;
                MethodInfo m = pick(Msgs(mb));
                if (m != null) Call(mb, m, null);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroys.Add((obj, Time.timeD + Math.Max(0f, t)));

        static void RunDestroys()
        {
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                var (obj, due) = pendingDestroys[i];
                if (due > Time.timeD) continue;
                pendingDestroys.RemoveAt(i--);
                if (!obj.destroyed) Guard(() => DestroyNow(obj, true));
            }
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                Kill(go, messages);
                go.transform.LinkParent(null);
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                KillComponent(c, messages);
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go, bool messages)
        {
            foreach (Component c in go.components.ToArray()) Farewell(c, messages);
            foreach (Transform child in go.transform.children.ToArray())
                if (!child.destroyed) Kill(child.gameObject, messages);
            MarkDestroyed(go);
        }

        static void KillComponent(Component c, bool messages)
        {
            if (c.destroyed) return;
            Farewell(c, messages);
            c.destroyed = true;
            dirty = true;
        }

        // OnDisable and OnDestroy, and the end of its coroutines and Invokes.
        static void Farewell(Component c, bool messages)
        {
            if (c.destroyed || !(c is MonoBehaviour mb)) return;
            StopCoroutines(mb, null);
            CancelInvokes(mb, null);
            if (messages && mb.enableSignaled) { mb.enableSignaled = false; CallMessage(mb, Msgs(mb).OnDisable); }
            if (messages && mb.awoken) CallMessage(mb, Msgs(mb).OnDestroy);
            StopCoroutines(mb, null);
            CancelInvokes(mb, null);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            dirty = true;
        }

        static void Compact()
        {
            dirty = false;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            animations.RemoveAll(o => o.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.dead);
        }

        // ---- messages by name ----

        internal sealed class MessageTable
        {
            public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;
        }
        static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();

        static MessageTable Msgs(MonoBehaviour mb) => mb.messages ??= Table(mb.GetType());
        static MessageTable Table(Type t)
        {
            if (tables.TryGetValue(t, out var tb)) return tb;
            return tables[t] = new MessageTable
            {
                Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), Start = FindMethod(t, "Start", 0),
                FixedUpdate = FindMethod(t, "FixedUpdate", 0), Update = FindMethod(t, "Update", 0),
                LateUpdate = FindMethod(t, "LateUpdate", 0), OnDisable = FindMethod(t, "OnDisable", 0),
                OnDestroy = FindMethod(t, "OnDestroy", 0)
            };
        }

        // A method of a script class (any access) with that name and the given number of parameters.
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            for (Type ty = t; ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                foreach (MethodInfo m in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) return m;
            return null;
        }

        // For SendMessage / StartCoroutine(string): the one-parameter form when a value is given, else none.
        internal static MethodInfo FindMessage(Type t, string name, object value) =>
            value != null ? FindMethod(t, name, 1) ?? FindMethod(t, name, 0) : FindMethod(t, name, 0) ?? FindMethod(t, name, 1);

        static object CallMessage(MonoBehaviour mb, MethodInfo m) => m == null ? null : Call(mb, m, null);

        // Exceptions thrown by scripts are printed, as Unity does, and do not stop the loop.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                if (args == null && m.GetParameters().Length == 1) args = new object[] { null };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, methodName = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            object w = co.routine.Current;
            co.waitFor = w;
            co.yieldFrame = Time.frameCount;
            if (w is WaitForSeconds ws) co.resumeAt = Time.timeD + ws.seconds;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.yieldFrame >= Time.frameCount) return false;
            switch (w)
            {
                case WaitForSeconds _: return Time.timeD >= co.resumeAt;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (Ready(co, endOfFrame)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)mb && (which == null || which(co))) co.done = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            if (mb.destroyed) return;
            invokes.Add(new Invocation { owner = mb, name = name, due = Time.timeD + Math.Max(0f, time), repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.dead) continue;
                if (inv.owner.destroyed) { inv.dead = true; continue; }
                if (inv.due > Time.timeD) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat;
                else inv.dead = true;
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.name, 0);
                if (m == null)
                {
                    inv.dead = true;
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                }
                else Call(inv.owner, m, null);
            }
            invokes.RemoveAll(i => i.dead);
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (Invocation inv in invokes)
                if (inv.owner == (object)mb && (name == null || inv.name == name)) inv.dead = true;
        }
    }

    public static class Time
    {
        internal static double timeD, realtime;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time => (float)timeD;
        public static float realtimeSinceStartup => (float)realtime;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // Real time advances by the simulated step, not by the wall clock as Unity's
            // realtimeSinceStartup does, so it does not depend on how long a frame takes to run.
            realtime += dt;
            deltaTime = dt * timeScale;
            timeD += deltaTime;
        }

        internal static void ResetState()
        {
            timeD = realtime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal float progressValue;
        internal bool done;
        public bool isDone => done;
        public float progress => progressValue;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>
        /// This stub always returns LinuxPlayer, whatever the host, while Unity reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// Here it is a PersistentData folder beside the program, created on first use, while Unity
        /// picks a per-platform, per-product location.
        /// </summary>
        public static string persistentDataPath { get; private set; } = DefaultDataPath();
        /// <summary>
        /// This is only stored, and frame pacing comes from the deltaTime passed to Engine.Frame or
        /// Run, unlike Unity, which uses this value to limit the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        // Set by Quit(); the program is not ended.
        public static bool quitRequested { get; private set; }
        public static event Action<string, string, LogType> logMessageReceived;

        static string DefaultDataPath()
        {
            string p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
            Directory.CreateDirectory(p);
            return p;
        }

        internal static void ResetState(string dataPath)
        {
            loadedLevelName = "";
            quitRequested = false;
            persistentDataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(persistentDataPath);
        }

        internal static void RaiseLog(string message, string stack, LogType type) => logMessageReceived?.Invoke(message, stack, type);

        public static void LoadLevel(string name) => Engine.RequestLoad(name, null);
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation { sceneName = levelName };
            Engine.RequestLoad(levelName, op);
            return op;
        }
        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit()");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);
        public static void LogException(Exception exception) => Write(exception, LogType.Exception);

        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            // Output goes to standard output with a type prefix, rather than to Unity's console
            // and player log.
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, message is Exception e ? e.StackTrace : "", type);
        }
    }
}
