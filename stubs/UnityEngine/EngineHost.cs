// The host side of the Unity engine stand-in (not a Unity type): what the Unity player does around the game's
// scripts. A host (the example, a test) builds objects, sets input, and calls RunFrame once per frame.
//
// One frame (RunFrame), at a simulated step of FrameStep (1/60) seconds; nothing sleeps:
//   1. task continuations queued during the last frame run (see Scheduler);
//   2. time advances (Time.deltaTime = FrameStep x timeScale), key changes take effect, level loads asked for
//      in an earlier frame happen;
//   3. Start for enabled behaviours of active objects that have not started;
//   4. fixed steps: as many as fit the scaled time (one per frame at the defaults, where fixedDeltaTime =
//      FrameStep): FixedUpdate, then the FixedStep event (Rigidbody moves), the PhysicsStep event (the host's
//      physics messages), then WaitForFixedUpdate coroutines;
//   5. Start again for behaviours added meanwhile, Update, coroutines (null, WaitForSeconds, AsyncOperation),
//      LateUpdate, WaitForEndOfFrame coroutines;
//   6. Destroy()ed objects go (OnDisable, OnDestroy), and from then on compare equal to null.
// Awake and OnEnable run when a component is added to an active object, or when its object becomes active; inside
// BuildScene (and for Instantiate's copies) they wait until the whole build is done, as for a loaded scene.
// Lifecycle and message methods are found by name, public or private. An exception in a script is logged
// (Debug.LogException) and the frame goes on, as in Unity.
//
// Tasks: RunFrame runs the frame's work as a Task on Scheduler, so a ContinueWith without a scheduler (the
// platform stand-ins hand out Tasks) goes to Scheduler's queue; RunFrame runs what is queued at the start of
// the next frame, on the calling thread (inline execution is allowed on that thread).
//
// Reset() empties the engine for the next test: all objects go (without callbacks), time, input, Random's seed,
// Screen, PlayerPrefs and Resources' cache return to their start, registered scenes and SceneBuilder are cleared,
// the Log and PhysicsStep events lose their handlers, Platform is WindowsPlayer, QuitRequested false, DataPath and
// ResourcesPath their defaults, and PersistentDataPath a fresh, empty temporary folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const int RandomSeed = 12345;
        private const float MaxFixedCatchUp = 1f / 3f;

        private const float FrameStep = 1f / 60f;
        private static readonly string defaultPersistentPath = Path.Combine(Path.GetTempPath(), "enginehost-" + Environment.ProcessId);
        private static readonly FrameScheduler scheduler = new FrameScheduler();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<AsyncOperation, Action>> pendingLoads = new List<KeyValuePair<AsyncOperation, Action>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static long tick;
        internal static int deferWake;
        private static float fixedAccumulator;
        private static int mainThread = Environment.CurrentManagedThreadId;

        static EngineHost()
        {
            Platform = RuntimePlatform.WindowsPlayer;
            PersistentDataPath = defaultPersistentPath;
            LogToStdout = true;
            Time.Reset(FrameStep);
        }

        // ---- settings the host makes ----

        /// <summary>What Application.platform returns (default WindowsPlayer).</summary>
        public static RuntimePlatform Platform { get; set; }

        /// <summary>Application.persistentDataPath (default: a temporary folder of this process).</summary>
        public static string PersistentDataPath { get; set; }

        /// <summary>Application.dataPath (default: the folder of the running program).</summary>
        public static string DataPath
        {
            get { return dataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
            set { dataPath = value; }
        }
        private static string dataPath;

        /// <summary>Where Resources.Load looks (default: DataPath/Resources).</summary>
        public static string ResourcesPath
        {
            get { return resourcesPath ?? Path.Combine(DataPath, "Resources"); }
            set { resourcesPath = value; }
        }
        private static string resourcesPath;

        /// <summary>Builds a level for a name that RegisterScene was not given.</summary>
        public static Action<string> SceneBuilder { get; set; }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Whether Debug.Log* also write to standard output (default true).</summary>
        public static bool LogToStdout { get; set; }

        /// <summary>Every Debug.Log*: (kind, text), kind being "Log", "Warning", "Error" or "Exception".</summary>
        public static event Action<string, string> Log;

        /// <summary>The scheduler of the frame's work and of the continuations it queues.</summary>
        public static TaskScheduler Scheduler { get { return scheduler; } }

        /// <summary>Raised on each fixed step after FixedUpdate (Rigidbody moves its bodies).</summary>
        internal static event Action FixedStep;

        /// <summary>Raised on each fixed step once the bodies have moved: where the host sends the physics messages.</summary>
        public static event Action PhysicsStep;

        /// <summary>The builder that Application.LoadLevel*Async runs for this level name.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Runs build; Awake and OnEnable of what it adds wait until it returns, as for a loaded scene.</summary>
        public static void BuildScene(Action build)
        {
            deferWake++;
            try
            {
                build();
            }
            finally
            {
                deferWake--;
            }
            if (deferWake == 0) Wake(new List<GameObject>(objects));
        }

        /// <summary>
        /// A prefab: a GameObject that is no part of the scene (never woken, updated or found, kept through level
        /// loads) for Instantiate to copy. Children parented under it are part of it.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isAsset = true;
            prefab.keepOnLoad = true;
            return prefab;
        }

        /// <summary>Presses or releases a key; Input sees it from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool pressed) { Input.SetKey(key, pressed); }

        /// <summary>Sets what Input.GetAxis returns for this axis.</summary>
        public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }

        // The mouse: a button's change takes effect at the start of the next frame, the position at once.
        public static void SetMouseButton(int button, bool pressed) { Input.SetMouseButton(button, pressed); }
        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

        /// <summary>The joysticks connected, by index (an empty name for an index with none).</summary>
        public static void SetJoystickNames(params string[] names) { Input.joystickNames = names; }

        // ---- running ----

        public static void RunFrame()
        {
            mainThread = Environment.CurrentManagedThreadId;
            Task frame = new Task(FrameWork);
            frame.RunSynchronously(scheduler);
            if (frame.IsFaulted) ExceptionDispatchInfo.Capture(frame.Exception.InnerException).Throw();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        public static void Reset()
        {
            mainThread = Environment.CurrentManagedThreadId;
            foreach (GameObject g in objects)
            {
                g.hostDestroyed = true;
                foreach (Component c in g.components) c.hostDestroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            foreach (Coroutine c in coroutines) c.finished = true;
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingLoads.Clear();
            scheduler.Clear();
            scenes.Clear();
            SceneBuilder = null;
            deferWake = 0;
            fixedAccumulator = 0f;
            tick = 0;
            Time.Reset(FrameStep);
            Input.Reset();
            Random.Reseed(RandomSeed);
            Screen.Reset();
            QualitySettings.vSyncCount = 0;
            PlayerPrefs.Reset();
            Resources.Reset();
            Platform = RuntimePlatform.WindowsPlayer;
            QuitRequested = false;
            dataPath = null;
            resourcesPath = null;
            LogToStdout = true;
            Log = null;
            PhysicsStep = null;
            if (Directory.Exists(defaultPersistentPath)) Directory.Delete(defaultPersistentPath, true);
            Directory.CreateDirectory(defaultPersistentPath);
            PersistentDataPath = defaultPersistentPath;
            // The other stand-ins' devices and services start over too.
            UnityEngine.WiiUInput.ResetDevices();
            InControl.InputManager.Clear();
            Localization.Clear();
            global::Steamworks.Shutdown();
            Sony.PS4Host.Reset();
            ConsoleUtils.XboxOneHost.Reset();
        }

        private static void FrameWork()
        {
            scheduler.RunQueued();

            Time.frameCount++;
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameStep;
            Input.BeginFrame();
            CompleteLoads();
            StartPass();

            float frameDelta = Time.deltaTime;
            fixedAccumulator = Math.Min(fixedAccumulator + frameDelta, MaxFixedCatchUp);
            while (Time.fixedDeltaTime > 0f && fixedAccumulator + 1e-6f >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                UpdatePass(Magic.FixedUpdate);
                if (FixedStep != null) FixedStep();
                if (PhysicsStep != null) PhysicsStep();
                ResumePass(Coroutine.Wait.FixedStep);
            }
            Time.deltaTime = frameDelta;

            StartPass();
            UpdatePass(Magic.Update);
            ResumePass(Coroutine.Wait.NextFrame);
            UpdatePass(Magic.LateUpdate);
            ResumePass(Coroutine.Wait.EndOfFrame);
            FlushDestroys();
            behaviours.RemoveAll(b => b.hostDestroyed);
        }

        private static void StartPass()
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.hostStarted || !b.hostAwoken || !b.hostEnabled || b.hostDestroyed || !b.hostObject.activeInHierarchy) continue;
                b.hostStarted = true;
                CallMagic(b, Magic.Start);
            }
        }

        private static void UpdatePass(Magic which)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (MagicOf(b.GetType())[(int)which] == null) continue;
                if (b.hostStarted && b.hostEnabled && !b.hostDestroyed && b.hostObject.activeInHierarchy) CallMagic(b, which);
            }
        }

        // Resumes the coroutines whose wait of this kind is over (NextFrame also covers seconds and operations).
        private static void ResumePass(Coroutine.Wait kind)
        {
            tick++;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished) continue;
                bool mine = kind == Coroutine.Wait.NextFrame
                    ? c.wait == Coroutine.Wait.NextFrame || c.wait == Coroutine.Wait.Seconds || c.wait == Coroutine.Wait.Operation
                    : c.wait == kind;
                if (mine && c.Ready) c.Step();
            }
        }

        // ---- scenes ----

        internal static AsyncOperation BeginLoad(string levelName, bool additive)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add(new KeyValuePair<AsyncOperation, Action>(op, delegate { LoadNow(levelName, additive); }));
            return op;
        }

        private static void CompleteLoads()
        {
            KeyValuePair<AsyncOperation, Action>[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (KeyValuePair<AsyncOperation, Action> load in loads)
            {
                load.Value();
                load.Key.progress = 1f;
                load.Key.isDone = true;
            }
        }

        // A non-additive load first destroys every object not kept by DontDestroyOnLoad.
        private static void LoadNow(string levelName, bool additive)
        {
            Action build;
            if (!scenes.TryGetValue(levelName, out build) && SceneBuilder != null) build = delegate { SceneBuilder(levelName); };
            if (build == null)
            {
                Debug.LogError("Level '" + levelName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject g in objects.ToArray())
                {
                    if (!g.hostDestroyed && g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
                }
            }
            BuildScene(build);
        }

        // ---- objects ----

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static List<GameObject> AllObjects() { return objects; }

        // Active scene objects and their components of this type, in creation order.
        internal static IEnumerable<Object> SceneObjects(Type type)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.hostDestroyed) yield return c;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            behaviours.Add(b);
            if (deferWake == 0 && c.hostObject.activeInHierarchy) Wake(b);
        }

        internal static void Wake(List<GameObject> gameObjects)
        {
            foreach (GameObject g in gameObjects)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (!g.activeInHierarchy) break;
                    Behaviour b = c as Behaviour;
                    if (b != null && !b.hostAwoken && !b.hostDestroyed) Wake(b);
                }
            }
        }

        private static void Wake(Behaviour b)
        {
            b.hostAwoken = true;
            CallMagic(b, Magic.Awake);
            if (b.hostEnabled && !b.hostDestroyed && b.hostObject.activeInHierarchy) CallMagic(b, Magic.OnEnable);
        }

        // Applies a change of activity or parent to the subtree at t, then sends OnEnable/OnDisable (and first
        // Awake) to the objects whose activity in the hierarchy changed.
        internal static void ChangeActivity(Transform t, Action change)
        {
            List<GameObject> nodes = t.gameObject.Hierarchy();
            bool[] before = new bool[nodes.Count];
            for (int i = 0; i < nodes.Count; i++) before[i] = nodes[i].activeInHierarchy;
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                bool now = nodes[i].activeInHierarchy;
                if (now == before[i]) continue;
                if (now) Activated(nodes[i]);
                else Deactivated(nodes[i]);
            }
        }

        private static void Activated(GameObject g)
        {
            if (deferWake > 0) return;
            foreach (Component c in g.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.hostDestroyed) continue;
                if (!g.activeInHierarchy) return;
                if (!b.hostAwoken) Wake(b);
                else if (b.hostEnabled) CallMagic(b, Magic.OnEnable);
            }
        }

        private static void Deactivated(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.hostDestroyed) continue;
                if (b.hostAwoken && b.hostEnabled) CallMagic(b, Magic.OnDisable);
                if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.hostEnabled == value) return;
            b.hostEnabled = value;
            if (!b.hostAwoken || b.hostDestroyed || b.hostObject == null || !b.hostObject.activeInHierarchy) return;
            CallMagic(b, value ? Magic.OnEnable : Magic.OnDisable);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        private static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o.hostDestroyed) return;
            GameObject g = o as GameObject;
            Component comp = o as Component;
            if (g != null)
            {
                List<GameObject> nodes = g.Hierarchy();
                foreach (GameObject n in nodes.ToArray()) if (n.activeInHierarchy) Deactivated(n);
                foreach (GameObject n in nodes)
                    foreach (Component c in n.components.ToArray())
                        if (c is Behaviour && ((Behaviour)c).hostAwoken && !c.hostDestroyed) CallMagic((Behaviour)c, Magic.OnDestroy);
                foreach (GameObject n in nodes)
                {
                    n.hostDestroyed = true;
                    foreach (Component c in n.components)
                    {
                        c.hostDestroyed = true;
                        if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
                    }
                    objects.Remove(n);
                }
                g.transform.Unlink();
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Behaviour b = comp as Behaviour;
                if (b != null)
                {
                    if (b.hostAwoken && b.hostEnabled && comp.hostObject.activeInHierarchy) CallMagic(b, Magic.OnDisable);
                    if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
                    if (b.hostAwoken) CallMagic(b, Magic.OnDestroy);
                }
                comp.hostDestroyed = true;
                comp.hostObject.components.Remove(comp);
            }
            else o.hostDestroyed = true;
        }

        // ---- script methods by name ----

        internal enum Magic { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy }

        private static readonly string[] magicNames = Enum.GetNames(typeof(Magic));
        private static readonly Dictionary<Type, MethodInfo[]> magicCache = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> messageCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

        private static MethodInfo[] MagicOf(Type t)
        {
            MethodInfo[] found;
            if (!magicCache.TryGetValue(t, out found))
            {
                found = new MethodInfo[magicNames.Length];
                for (int i = 0; i < found.Length; i++)
                {
                    foreach (MethodInfo m in Candidates(t, magicNames[i]))
                    {
                        if (m.GetParameters().Length == 0) { found[i] = m; break; }
                    }
                }
                magicCache[t] = found;
            }
            return found;
        }

        // The type's instance methods of this name with no or one parameter, most derived first.
        private static MethodInfo[] Candidates(Type t, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(t, name);
            MethodInfo[] found;
            if (!messageCache.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type k = t; k != null && k != typeof(Component); k = k.BaseType)
                {
                    foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) list.Add(m);
                }
                found = list.ToArray();
                messageCache[key] = found;
            }
            return found;
        }

        // The method a message with this value goes to: one taking the value, else one taking nothing.
        internal static MethodInfo FindMessageMethod(Type t, string name, object value)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in Candidates(t, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                Type p = ps[0].ParameterType;
                if (value == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(value)) return m;
            }
            return none;
        }

        private static void CallMagic(Behaviour b, Magic which)
        {
            MethodInfo m = MagicOf(b.GetType())[(int)which];
            if (m == null) return;
            IEnumerator routine = Call(b, m, null) as IEnumerator;
            if (routine != null && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine(routine);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static void WriteLog(string kind, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (message is Exception)
            {
                // Without the frames of the reflection call that ran the script method.
                List<string> lines = new List<string>();
                foreach (string line in text.Split('\n'))
                    if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_") && !line.Contains("UnityEngine.EngineHost.Call(")) lines.Add(line);
                text = string.Join("\n", lines);
            }
            if (LogToStdout) Console.Out.WriteLine(kind == "Log" ? text : kind + ": " + text);
            Action<string, string> handlers = Log;
            if (handlers != null) handlers(kind, text);
        }

        // Runs queued tasks on the frame's thread at the start of the next frame.
        private sealed class FrameScheduler : TaskScheduler
        {
            private readonly Queue<Task> queue = new Queue<Task>();

            protected override void QueueTask(Task task)
            {
                lock (queue) queue.Enqueue(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return Environment.CurrentManagedThreadId == mainThread && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (queue) return queue.ToArray();
            }

            // Runs the tasks queued before this call; ones they queue wait for the next frame.
            internal void RunQueued()
            {
                int count;
                lock (queue) count = queue.Count;
                for (int i = 0; i < count; i++)
                {
                    Task task;
                    lock (queue) task = queue.Dequeue();
                    TryExecuteTask(task);
                }
            }

            internal void Clear()
            {
                lock (queue) queue.Clear();
            }
        }
    }
}
