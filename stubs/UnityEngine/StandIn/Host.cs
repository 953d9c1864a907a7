// The Unity stand-in's own driver (not Unity API, not Unity's code): the frame loop, life cycle, coroutines, Invoke timers, destroy queue, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Host
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<(Object obj, float time)> timedDestroys = new List<(Object, float)>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        private static List<Action> nextFrame = new List<Action>();
        private static string pendingScene;
        private static bool inStep, quitPending, quitSent;
        private static string dataFolder;

        private sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string name;
            public MethodInfo method;
            public float time;
            public float rate;
            public bool cancelled;
        }

        public static bool QuitRequested { get; private set; }

        /// <summary>Creates the root objects of the scene with the given name (set by the program playing Unity's part).</summary>
        public static Action<string> SceneRootsFactory;

        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string DataFolder
        {
            get
            {
                if (dataFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
                    dataFolder = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "standin-data") : env;
                }
                return dataFolder;
            }
            set { dataFolder = value; }
        }

        // Input the host feeds in; Input reads it. A key press belongs to the frame it was raised in (or the next one).
        public static Vector3 MousePosition;
        public static Touch[] Touches = new Touch[0];
        internal static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();

        private static int EventFrame => inStep ? Time.frameCount : Time.frameCount + 1;

        public static void PressKey(KeyCode key)
        {
            keyDownFrame[key] = EventFrame;
        }

        public static IEnumerable<GameObject> AllRootObjects()
        {
            return roots.Where(r => !r.destroyed).ToArray();
        }

        /// <summary>
        /// A native SDK's answer, delivered on the main thread in the next frame (as Unity delivers
        /// a plugin's messages); the SDK stand-ins answer through it.
        /// </summary>
        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        public static void Step(float deltaTime)
        {
            inStep = true;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadSceneNow(scene);
            }
            foreach (AsyncOperation op in operations.ToArray())
                op.Tick();
            operations.RemoveAll(o => o.isDone);
            List<Action> due = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action action in due)
                action();

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            // Unlike Unity, which runs FixedUpdate on its own fixed timestep, zero or several
            // times per frame and not at all while Time.timeScale is 0, this loop sends
            // FixedUpdate exactly once per Step, just before Update, whatever the deltaTime or
            // time scale.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in snapshot)
                    if (mb.started && Runs(mb))
                        Messages.Send(mb, message);
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in snapshot)
                if (mb.started && Runs(mb))
                    Messages.Send(mb, "LateUpdate");
            RunCoroutines(true);
            FlushDestroyQueue();
            behaviours.RemoveAll(b => b.destroyed);
            inStep = false;
            if (quitPending)
                ApplicationQuit();
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enableCalled && mb.enabled && mb.owner.IsLive;
        }

        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            timedDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            operations.Clear();
            nextFrame.Clear();
            pendingScene = null;
            inStep = quitPending = quitSent = false;
            QuitRequested = false;
            Time.ResetClock();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Random.InitState(0);
            Camera.placeholder = null;
            Application.ResetEvents();
            MousePosition = Vector3.zero;
            Touches = new Touch[0];
            keyDownFrame.Clear();
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.owner.IsLive)
                    Messages.Send(mb, "OnApplicationPause", paused);
        }

        public static void ApplicationQuit()
        {
            QuitRequested = true;
            quitPending = false;
            if (quitSent)
                return;
            quitSent = true;
            // Only OnApplicationQuit is sent here and nothing is destroyed, unlike Unity, which
            // goes on to send OnDisable and OnDestroy to its objects as the player shuts down.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.owner.IsLive)
                    Messages.Send(mb, "OnApplicationQuit");
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
            if (inStep)
                quitPending = true;
            else
                ApplicationQuit();
        }

        // ---- hierarchy and life cycle ----

        internal static void UpdateRootMembership(GameObject go)
        {
            bool isRoot = go.transform.parentTransform == null && !go.template && !go.destroyed;
            if (!isRoot)
                roots.Remove(go);
            else if (!roots.Contains(go))
                roots.Add(go);
        }

        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool live = go.IsLive;
            if (live && !wasLive)
                Activate(go);
            else if (!live && wasLive)
                Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.IsLive)
                    return;
                AwakeAndEnable(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (go.IsLive && child.owner.activeFlag)
                    Activate(child.owner);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Disable(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.owner.activeFlag)
                    Deactivate(child.owner);
        }

        // Unity: Awake when the object first becomes live (even for a disabled script), OnEnable when live and enabled.
        internal static void AwakeAndEnable(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb)
                {
                    behaviours.Add(mb);
                    Messages.Send(mb, "Awake");
                }
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.owner.IsLive)
            {
                b.enableCalled = true;
                Messages.Send(b, "OnEnable");
            }
        }

        private static void Disable(Component c)
        {
            if (!(c is Behaviour b) || !b.enableCalled)
                return;
            b.enableCalled = false;
            if (b is MonoBehaviour mb)
                StopCoroutines(mb);
            Messages.Send(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.owner == null || !b.owner.IsLive)
                return;
            if (b.enabled)
                AwakeAndEnable(b);
            else if (b.enableCalled)
            {
                b.enableCalled = false;
                Messages.Send(b, "OnDisable");
            }
        }

        // ---- destroy ----

        internal static void DestroyLater(Object obj)
        {
            if (!Object.IsAlive(obj) || obj.destroyPending)
                return;
            obj.destroyPending = true;
            destroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if (delay <= 0f)
                DestroyLater(obj);
            else if (Object.IsAlive(obj))
                timedDestroys.Add((obj, Time.time + delay));
        }

        private static void FlushDestroyQueue()
        {
            foreach ((Object obj, float time) due in timedDestroys.Where(d => Time.time >= d.time).ToArray())
            {
                timedDestroys.Remove(due);
                DestroyLater(due.obj);
            }
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
                return;
            switch (obj)
            {
                case GameObject go:
                    if (go.IsLive)
                        Deactivate(go);
                    GameObject[] all = go.SelfAndDescendants().ToArray();
                    foreach (GameObject g in all)
                        foreach (Component c in g.components.ToArray())
                            EndComponent(c);
                    foreach (GameObject g in all)
                        g.destroyed = true;
                    go.transform.parentTransform?.children.Remove(go.transform);
                    roots.Remove(go);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                    obj.destroyPending = false;
                    break;
                case Component comp:
                    Disable(comp);
                    EndComponent(comp);
                    comp.owner.components.Remove(comp);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    so.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        private static void EndComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                CancelInvoke(mb, null);
                if (mb.awoken)
                    Messages.Send(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- scenes ----

        internal static void LoadScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        internal static void LoadSceneNow(string sceneName)
        {
            foreach (GameObject root in roots.ToArray())
                if (!root.dontDestroyOnLoad)
                    DestroyNow(root);
            if (SceneRootsFactory == null)
                Debug.LogWarning("No scene factory set; scene '" + sceneName + "' has no objects.");
            else
                SceneRootsFactory(sceneName);
        }

        internal static void AddOperation(AsyncOperation op)
        {
            operations.Add(op);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.destroyed || !owner.owner.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Run(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner)
                    co.done = true;
        }

        private static void Run(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    break;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    break;
                }
                if (co.done)
                    break;
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                co.wait = y;
                co.yieldFrame = Time.frameCount;
                co.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                break;
            }
            if (co.done)
                co.stack.Clear();
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case Coroutine inner:
                    return !endOfFrame && inner.done;
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                case WaitForSeconds _:
                    return !endOfFrame && Time.frameCount > co.yieldFrame && Time.time >= co.waitUntil;
                // WaitForFixedUpdate has no case of its own and lands here, so it resumes after
                // the next frame's Update like yield return null; Unity resumes it after
                // FixedUpdate.
                default:
                    return !endOfFrame && Time.frameCount > co.yieldFrame;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && Ready(co, endOfFrame))
                    Run(co);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string name, float time, float rate)
        {
            MethodInfo m = Messages.Find(target.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { target = target, name = name, method = m, time = Time.time + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string name)
        {
            foreach (InvokeEntry e in invokes)
                if (e.target == (object)target && (name == null || e.name == name))
                    e.cancelled = true;
            invokes.RemoveAll(e => e.cancelled);
        }

        // Unity calls a due invoke at most once per frame; a repeating one is rescheduled from its due time.
        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.OrderBy(i => i.time).ToArray())
            {
                if (e.cancelled || Time.time < e.time)
                    continue;
                if (e.target.destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (e.rate > 0f)
                    e.time += e.rate;
                else
                    e.cancelled = true;
                Messages.Call(e.target, e.method);
            }
            invokes.RemoveAll(e => e.cancelled);
        }
    }
}
