// The stand-in engine's player loop and scene registry (Unity's part, driven by the host):
// scene load (Awake/OnEnable on every active object, Start before the first update), frames of
// 1/60 s with the fixed steps due (FixedUpdate, then physics), Update, coroutines, LateUpdate,
// then the frame's destroys. Also Time.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame in this stub lasts exactly this much unscaled time, whatever the real clock
        /// does, unlike Unity, whose frame times follow the real clock.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        private static List<System.Action> nextFrame = new List<System.Action>();
        private static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        private static bool loaded;

        internal static float scaledTime;
        internal static float fixedTime;
        internal static float unscaledTime;
        internal static float deltaTime;
        internal static float unscaledDeltaTime;
        internal static float timeScale = 1f;
        internal static float fixedDeltaTime = 0.02f;
        internal static int frameCount;
        internal static bool inFixedStep;

        // The data folder: PlayerPrefs, keychain and cloud values are kept there.
        public static string DataDir { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");

        public static bool Loaded
        {
            get { return loaded; }
        }

        // Every line written through Debug, in order.
        public static readonly List<string> LogLines = new List<string>();

        // Forgets the whole scene and the clock, so a new scene can be built and loaded.
        public static void Reset()
        {
            roots.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            nextFrame = new List<System.Action>();
            loaded = false;
            scaledTime = fixedTime = unscaledTime = 0f;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            LogLines.Clear();
            Physics.Reset();
            Resources.Clear();
            Input.mousePosition = Vector3.zero;
        }

        public static void NextFrame(System.Action action)
        {
            nextFrame.Add(action);
        }

        // Makes a built object a prefab: out of the scene, never sent messages, only cloned.
        public static void MakeAsset(GameObject go)
        {
            if (go.transform.parentTransform == null)
            {
                roots.Remove(go);
            }
            MarkAsset(go);
        }

        private static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        // Loads the built scene: Awake and OnEnable on every active object, in creation order.
        public static void LoadScene()
        {
            foreach (Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.GetName().Name == "Assembly-CSharp")
                {
                    NativeInternal.Register(asm);
                }
            }
            loaded = true;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                Activate(mb);
            }
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            var objects = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, objects);
            }
            return objects;
        }

        private static void Collect(GameObject go, List<GameObject> list)
        {
            if (go.destroyed || go.isAsset)
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, list);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && !roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !c.owner.isAsset)
            {
                behaviours.Add(mb);
                if (loaded)
                {
                    Activate(mb);
                }
            }
        }

        // A clone entered the scene: register its behaviours, then Awake and OnEnable them.
        internal static void ObjectCreated(GameObject go)
        {
            var added = new List<MonoBehaviour>();
            foreach (GameObject o in SubTree(go))
            {
                foreach (Component c in o.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        behaviours.Add(mb);
                        added.Add(mb);
                    }
                }
            }
            if (loaded)
            {
                foreach (MonoBehaviour mb in added)
                {
                    Activate(mb);
                }
            }
        }

        private static List<GameObject> SubTree(GameObject go)
        {
            var list = new List<GameObject>();
            Collect(go, list);
            return list;
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.owner.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableSent && !mb.destroyed && mb.owner.activeInHierarchy)
            {
                mb.onEnableSent = true;
                SendMessage(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines)
            {
                mb.StopAllCoroutines();
            }
            if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                SendMessage(mb, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!loaded || go.isAsset)
            {
                return;
            }
            foreach (GameObject o in ChangedByActivation(go))
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (nowActive)
                        {
                            Activate(mb);
                        }
                        else
                        {
                            Deactivate(mb, true);
                        }
                    }
                }
            }
        }

        private static List<GameObject> ChangedByActivation(GameObject go)
        {
            var list = new List<GameObject>();
            AddChanged(go, list);
            return list;
        }

        private static void AddChanged(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children)
            {
                if (child.gameObject.selfActive)
                {
                    AddChanged(child.gameObject, list);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!loaded || !(b is MonoBehaviour mb) || !mb.owner.activeInHierarchy || mb.owner.isAsset)
            {
                return;
            }
            if (mb.enabled)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb, false);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                timedDestroy.Add(new KeyValuePair<float, Object>(scaledTime + delay, obj));
            }
            else if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = SubTree(go);
                if (go.isAsset)
                {
                    all.Add(go);
                }
                foreach (GameObject o in all)
                {
                    foreach (Component c in o.components)
                    {
                        if (c is MonoBehaviour mb)
                        {
                            Deactivate(mb, true);
                        }
                    }
                }
                foreach (GameObject o in all)
                {
                    foreach (Component c in o.components)
                    {
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            SendMessage(mb, "OnDestroy");
                        }
                    }
                }
                Transform t = go.transform;
                if (t.parentTransform != null)
                {
                    t.parentTransform.children.Remove(t);
                }
                roots.Remove(go);
                foreach (GameObject o in all)
                {
                    o.destroyed = true;
                    foreach (Component c in o.components)
                    {
                        c.destroyed = true;
                        if (c is MonoBehaviour mb)
                        {
                            behaviours.Remove(mb);
                        }
                    }
                }
                Physics.Forget(all);
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform destroys its whole object in this stub, whereas Unity
                // refuses to destroy a Transform and logs an error.
                if (comp is Transform)
                {
                    DestroyNow(comp.owner);
                    return;
                }
                if (comp is MonoBehaviour mb)
                {
                    Deactivate(mb, true);
                    if (mb.awoken)
                    {
                        SendMessage(mb, "OnDestroy");
                    }
                    behaviours.Remove(mb);
                }
                comp.destroyed = true;
                comp.owner.components.Remove(comp);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // Sends an engine message (found whatever its access) to a behaviour; an exception is
        // logged and the loop goes on, as in Unity.
        public static void SendMessage(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(mb, args.Length == 0 ? null : args);
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // Awake and Update included. Unity runs only some messages, such as Start, as
                // coroutines and logs an error for the others.
                if (result is System.Collections.IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(System.Type type, string message, int argCount)
        {
            string key = type.FullName + ":" + message + ":" + argCount;
            if (messageCache.TryGetValue(key, out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == message && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            messageCache[key] = found;
            return found;
        }

        // Calls Start on every enabled behaviour of an active object that has not started yet.
        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy)
                {
                    mb.started = true;
                    SendMessage(mb, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy)
                {
                    SendMessage(mb, message);
                }
            }
        }

        // Sends a message with arguments to every active behaviour (OnApplicationFocus, ...).
        public static void BroadcastAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed && mb.enabled && mb.owner.activeInHierarchy)
                {
                    SendMessage(mb, message, args);
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.coroutines.Count == 0 || !mb.owner.activeInHierarchy)
                {
                    continue;
                }
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (!co.finished && co.lastStepFrame < frameCount && co.Ready())
                    {
                        co.Step();
                    }
                }
            }
        }

        public static void RunFrame()
        {
            frameCount++;
            List<System.Action> actions = nextFrame;
            nextFrame = new List<System.Action>();
            foreach (System.Action a in actions)
            {
                a();
            }
            unscaledDeltaTime = FrameTime;
            unscaledTime += FrameTime;
            float scaledDelta = FrameTime * timeScale;
            float frameEnd = scaledTime + scaledDelta;
            // Because frames are fixed, the fixed steps follow a set pattern. At the default 0.02
            // s step and scale 1, the frame ending at 0.0167 s runs none and the one ending at
            // 0.0333 s runs one, so six frames run five FixedUpdates, where in Unity the count
            // depends on real frame times.
            while (timeScale > 0f && fixedTime + fixedDeltaTime <= frameEnd + 1e-5f)
            {
                fixedTime += fixedDeltaTime;
                scaledTime = fixedTime;
                deltaTime = fixedDeltaTime;
                inFixedStep = true;
                RunStarts();
                Broadcast("FixedUpdate");
                Physics.Step(fixedDeltaTime);
                inFixedStep = false;
            }
            scaledTime = frameEnd;
            deltaTime = scaledDelta;
            RunStarts();
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            ProcessDestroys();
        }

        private static void ProcessDestroys()
        {
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
            {
                if (timedDestroy[i].Key <= scaledTime)
                {
                    pendingDestroy.Add(timedDestroy[i].Value);
                    timedDestroy.RemoveAt(i);
                }
            }
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        // Runs the player loop for the given seconds of unscaled time.
        public static void RunSeconds(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        // The app gains or loses focus.
        public static void Focus(bool hasFocus)
        {
            BroadcastAll("OnApplicationFocus", hasFocus);
        }

        // The app closes: OnApplicationQuit, then Application.quitting (values are written).
        public static void Quit()
        {
            BroadcastAll("OnApplicationQuit");
            Application.RaiseQuitting();
        }
    }

    public static class Time
    {
        public static float time
        {
            get { return EngineHost.scaledTime; }
        }

        public static float deltaTime
        {
            get { return EngineHost.deltaTime; }
        }

        public static float unscaledTime
        {
            get { return EngineHost.unscaledTime; }
        }

        public static float unscaledDeltaTime
        {
            get { return EngineHost.unscaledDeltaTime; }
        }

        public static float fixedDeltaTime
        {
            get { return EngineHost.fixedDeltaTime; }
            set { EngineHost.fixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return EngineHost.timeScale; }
            set { EngineHost.timeScale = Mathf.Max(0f, value); }
        }

        public static int frameCount
        {
            get { return EngineHost.frameCount; }
        }
    }
}
