// Stand-in for the Unity engine (host API and frame loop): keeps every live object, runs the
// script lifecycle, coroutines, repeating invokes, end-of-frame destroys and scene loads, one frame
// per Step(). Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host side of the stand-in: the start program and the tests call Reset once and then
    /// Step once per frame. Nothing here is part of Unity's API.
    /// </summary>
    public static class Engine
    {
        /// <summary>Frame length in seconds used by Step().</summary>
        public static float FrameDeltaTime = 1f / 30f;

        /// <summary>
        /// Builds the objects of a scene. SceneManager.LoadScene calls it with the scene name while
        /// that scene is the active one, so every GameObject created in it belongs to the scene.
        /// </summary>
        public static Action<string> SceneBuilder;

        /// <summary>Where Debug.Log* write their messages; null keeps quiet.</summary>
        public static TextWriter LogWriter = Console.Error;

        /// <summary>Folder that Resources.Load reads: AppContext.BaseDirectory/Resources by default.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Application.persistentDataPath; set by Reset.</summary>
        public static string PersistentDataPath { get; private set; }

        /// <summary>True while Step() runs.</summary>
        public static bool InFrame { get; private set; }

        [ThreadStatic] internal static GameObject ConstructingOwner;

        internal static int CurrentSceneHandle;
        internal const int DontDestroyOnLoadHandle = -1;

        private static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> Invokes = new List<InvokeCall>();
        private static readonly List<PendingDestroy> DestroyQueue = new List<PendingDestroy>();
        private static readonly List<PendingSceneLoad> SceneLoads = new List<PendingSceneLoad>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> MethodCache =
            new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static readonly List<SceneRecord> Scenes = new List<SceneRecord>();
        private static int _lastSceneHandle;
        private static bool _buildingScene;
        private static double _fixedTime;

        static Engine()
        {
            Reset(null);
        }

        /// <summary>
        /// Quits the running game (OnDisable and OnDestroy of every live object), then forgets every
        /// object, scene, coroutine and pending call, restarts Time, Random and the
        /// frame count, and points Application.persistentDataPath (and PlayerPrefs) at dataPath
        /// (null: a "Passage" folder under the temp folder). Leaves one empty active scene named "".
        /// </summary>
        public static void Reset(string dataPath)
        {
            // The running game quits first: its objects get OnDisable and OnDestroy.
            InFrame = false;
            // Reset sends no OnApplicationQuit before these OnDisable and OnDestroy calls, unlike
            // Unity, which sends OnApplicationQuit to every active script when the player quits.
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (!go.IsDestroyed && !go.IsPrefabAsset && go.transform.ParentTransform == null) DestroyNow(go);
            }
            foreach (GameObject go in GameObjects) MarkDestroyed(go);
            GameObjects.Clear();
            Behaviours.Clear();
            PendingStart.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            DestroyQueue.Clear();
            SceneLoads.Clear();
            Scenes.Clear();
            InFrame = false;
            _fixedTime = 0;

            PersistentDataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "Passage");
            Time.Reset();
            Random.Reset(0);
            PlayerPrefs.Reset();
            Application.Reset();
            SceneManager.Reset();
            Input.Reset();
            EventSystems.EventSystem.current = null;

            _lastSceneHandle = 0;
            SceneRecord first = AddScene("");
            CurrentSceneHandle = first.Handle;
        }

        /// <summary>
        /// Runs one frame: Time advances by FrameDeltaTime; pending Start calls; FixedUpdate as many
        /// times as fixed steps fit; Update; coroutines and repeating invokes that are due;
        /// LateUpdate; coroutines waiting for the end of the frame; destroys; scene loads.
        /// </summary>
        public static void Step()
        {
            if (InFrame) throw new InvalidOperationException("Engine.Step cannot run inside a frame.");
            InFrame = true;
            try
            {
                Time.BeginFrame(FrameDeltaTime);
                Input.BeginFrame();
                RunPendingStarts();

                while (_fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6)
                {
                    _fixedTime += Time.fixedDeltaTime;
                    Time.InFixedStep = true;
                    foreach (MonoBehaviour b in Behaviours.ToArray())
                    {
                        if (b.IsOn && b.Started && b.FixedUpdateCall != null) Call(b, b.FixedUpdateCall);
                    }
                    Time.InFixedStep = false;
                }

                RunPendingStarts();
                foreach (MonoBehaviour b in Behaviours.ToArray())
                {
                    if (b.IsOn && b.Started && b.UpdateCall != null) Call(b, b.UpdateCall);
                }

                RunCoroutines(false);
                RunInvokes();

                RunPendingStarts();
                foreach (MonoBehaviour b in Behaviours.ToArray())
                {
                    if (b.IsOn && b.Started && b.LateUpdateCall != null) Call(b, b.LateUpdateCall);
                }

                RunCoroutines(true);
                RunDestroyQueue();
            }
            finally
            {
                InFrame = false;
            }
            RunSceneLoads();
        }

        /// <summary>Runs count frames.</summary>
        public static void Step(int count)
        {
            for (int i = 0; i < count; i++) Step();
        }

        /// <summary>Presses a key: Input sees it go down at the start of the next Step.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.Queue(key, true);
        }

        /// <summary>Releases a key: Input sees it go up at the start of the next Step.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            Input.Queue(key, false);
        }

        /// <summary>
        /// Creates a prefab: a GameObject that stands for an asset. It and the objects under it are
        /// in no scene, get no lifecycle calls, are not found by Find* and survive scene loads;
        /// Instantiate makes live copies of it.
        /// </summary>
        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.IsPrefabAsset = true;
            return go;
        }

        /// <summary>Calls OnApplicationPause(paused) on every active script that has it.</summary>
        public static void SendApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Calls OnApplicationFocus(focused) on every active script that has it.</summary>
        public static void SendApplicationFocus(bool focused)
        {
            Broadcast("OnApplicationFocus", focused);
        }

        /// <summary>
        /// The physics' part, done by the host or a test: other's collider enters the trigger of
        /// go, whose active scripts get OnTriggerEnter2D(other).
        /// </summary>
        public static void SendTriggerEnter2D(GameObject go, Collider2D other)
        {
            foreach (Component c in go.Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                // Scripts that are disabled, or not yet enabled, are skipped here and get no
                // OnTriggerEnter2D, unlike Unity, which also sends trigger messages to disabled
                // MonoBehaviours.
                if (mb == null || !mb.IsOn) continue;
                MethodInfo m = FindMethod(mb.GetType(), "OnTriggerEnter2D", typeof(Collider2D));
                if (m != null) Call(mb, () => m.Invoke(mb, new object[] { other }));
            }
        }

        private static void Broadcast(string methodName, bool value)
        {
            foreach (MonoBehaviour b in Behaviours.ToArray())
            {
                if (!b.IsOn) continue;
                MethodInfo m = FindMethod(b.GetType(), methodName, typeof(bool));
                if (m != null) Call(b, () => m.Invoke(b, new object[] { value }));
            }
        }

        // ---- objects and components ------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            GameObjects.Add(go);
        }

        internal static Component CreateComponent(GameObject owner, Type type)
        {
            GameObject previous = ConstructingOwner;
            ConstructingOwner = owner;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.Owner = owner;
                return c;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                ConstructingOwner = previous;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!Object.IsAlive(go)) throw new InvalidOperationException("AddComponent on a destroyed GameObject.");
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type that can be added.");
                return null;
            }

            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in rc.Types)
                {
                    if (required == null || go.GetComponent(required) != null) continue;
                    if (typeof(Component).IsAssignableFrom(required) && !required.IsAbstract) AddComponent(go, required);
                }
            }

            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform))
            {
                var existing = go.transform as RectTransform;
                return existing != null ? existing : ReplaceTransform(go);
            }

            Component c = CreateComponent(go, type);
            go.Components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Behaviours.Add(mb);
                if (go.activeInHierarchy) Activate(mb);
            }
            return c;
        }

        /// <summary>Turns the plain Transform of go into a RectTransform, keeping its place.</summary>
        private static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            var rt = (RectTransform)CreateComponent(go, typeof(RectTransform));
            rt.ParentTransform = old.ParentTransform;
            if (old.ParentTransform != null)
            {
                List<Transform> siblings = old.ParentTransform.Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.Children)
            {
                child.ParentTransform = rt;
                rt.Children.Add(child);
            }
            rt.localPosition = old.StoredLocalPosition;
            rt.StoredLocalRotation = old.StoredLocalRotation;
            rt.StoredLocalScale = old.StoredLocalScale;
            go.Components[go.Components.IndexOf(old)] = rt;
            go.TransformComponent = rt;
            old.IsDestroyed = true;
            return rt;
        }

        internal static void CollectComponents(GameObject go, Type type, bool includeInactive, bool firstOnly,
            List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.Components)
            {
                if (c.IsDestroyed || !type.IsInstanceOfType(c)) continue;
                found.Add(c);
                if (firstOnly) return;
            }
            foreach (Transform child in go.transform.Children)
            {
                CollectComponents(child.gameObject, type, includeInactive, firstOnly, found);
                if (firstOnly && found.Count > 0) return;
            }
        }

        /// <summary>Live objects of the type (GameObject or component), in creation order.</summary>
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go.IsDestroyed || RootOf(go.transform).gameObject.IsPrefabAsset) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.Components.ToArray())
                {
                    if (!c.IsDestroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static Transform RootOf(Transform t)
        {
            while (t.ParentTransform != null) t = t.ParentTransform;
            return t;
        }

        // ---- activation and lifecycle -----------------------------------------------------------

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.ActiveSelf == value) return;
            ChangeHierarchy(go, () => go.ActiveSelf = value);
        }

        /// <summary>Applies a change to the tree under go and then runs Awake/OnEnable or OnDisable
        /// for the objects whose active state in the hierarchy changed.</summary>
        internal static void ChangeHierarchy(GameObject go, Action change)
        {
            var objects = new List<GameObject>();
            CollectTree(go, objects);
            var wasActive = new bool[objects.Count];
            for (int i = 0; i < objects.Count; i++) wasActive[i] = objects[i].activeInHierarchy;

            change();

            for (int i = 0; i < objects.Count; i++)
            {
                GameObject o = objects[i];
                if (o.IsDestroyed) continue;
                bool now = o.activeInHierarchy;
                if (now == wasActive[i]) continue;
                foreach (Component c in o.Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.IsDestroyed) continue;
                    if (now)
                    {
                        if (o.activeInHierarchy) Activate(mb);
                    }
                    else
                    {
                        Deactivate(mb);
                    }
                }
                if (!now) StopCoroutinesOf(o);
            }
        }

        /// <summary>Awake/OnEnable for the scripts under go that are active in the hierarchy.</summary>
        private static void ActivateTree(GameObject go)
        {
            var objects = new List<GameObject>();
            CollectTree(go, objects);
            foreach (GameObject o in objects)
            {
                foreach (Component c in o.Components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.IsDestroyed && o.activeInHierarchy) Activate(mb);
                }
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.Children) CollectTree(child.gameObject, into);
        }

        /// <summary>The object became active in the hierarchy: Awake once, then OnEnable if enabled.</summary>
        private static void Activate(MonoBehaviour mb)
        {
            if (_buildingScene) return;
            if (!mb.Awoken)
            {
                mb.Awoken = true;
                CallLifecycle(mb, "Awake");
                if (mb.IsDestroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.IsOn) TurnOn(mb);
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.IsOn) return;
            mb.IsOn = false;
            CallLifecycle(mb, "OnDisable");
        }

        private static void TurnOn(MonoBehaviour mb)
        {
            mb.IsOn = true;
            if (!mb.Started && !PendingStart.Contains(mb)) PendingStart.Add(mb);
            CallLifecycle(mb, "OnEnable");
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || mb.IsDestroyed || mb.Owner == null || !mb.Owner.activeInHierarchy) return;
            if (mb.enabled)
            {
                if (!mb.Awoken) Activate(mb);
                else if (!mb.IsOn) TurnOn(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        private static void RunPendingStarts()
        {
            while (PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = PendingStart.ToArray();
                PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.IsDestroyed || mb.Started) continue;
                    if (!mb.IsOn)
                    {
                        continue;
                    }
                    mb.Started = true;
                    ResolveCalls(mb);
                    MethodInfo start = FindMethod(mb.GetType(), "Start");
                    if (start == null) continue;
                    if (typeof(IEnumerator).IsAssignableFrom(start.ReturnType))
                    {
                        IEnumerator routine = null;
                        Call(mb, () => routine = (IEnumerator)start.Invoke(mb, null));
                        if (routine != null) StartCoroutine(mb, routine);
                    }
                    else
                    {
                        CallLifecycle(mb, "Start");
                    }
                }
            }
        }

        private static void ResolveCalls(MonoBehaviour mb)
        {
            if (mb.CallsResolved) return;
            mb.CallsResolved = true;
            mb.UpdateCall = MakeCall(mb, "Update");
            mb.FixedUpdateCall = MakeCall(mb, "FixedUpdate");
            mb.LateUpdateCall = MakeCall(mb, "LateUpdate");
        }

        private static Action MakeCall(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null || m.ReturnType != typeof(void)) return null;
            return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
        }

        private static void CallLifecycle(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            Call(mb, () => m.Invoke(mb, null));
        }

        /// <summary>Runs a script call; an exception is logged (as Unity does) and the frame goes on.</summary>
        private static void Call(Object context, Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Debug.WriteException(e.InnerException ?? e, context);
            }
            catch (Exception e)
            {
                Debug.WriteException(e, context);
            }
        }

        /// <summary>The instance method of that name (any visibility, declared on the type or a base
        /// type) taking the given parameter types.</summary>
        internal static MethodInfo FindMethod(Type type, string name, params Type[] parameters)
        {
            string key = name + "(" + string.Join(",", (object[])parameters) + ")";
            Dictionary<string, MethodInfo> methods;
            if (!MethodCache.TryGetValue(type, out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                MethodCache[type] = methods;
            }
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                       BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethod(name, flags, null, parameters, null);
            }
            methods[key] = found;
            return found;
        }

        internal static void SendMessage(GameObject go, string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in go.Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.IsDestroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), methodName);
                if (m == null) continue;
                received = true;
                Call(mb, () => m.Invoke(mb, null));
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // ---- destroy ---------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform of a GameObject is not allowed; destroy the GameObject.");
                return;
            }
            DestroyQueue.Add(new PendingDestroy { Target = obj, Time = Time.time + Math.Max(0f, delay) });
        }

        private static void RunDestroyQueue()
        {
            PendingDestroy[] due = DestroyQueue.FindAll(d => d.Time <= Time.time + 1e-6f).ToArray();
            DestroyQueue.RemoveAll(d => d.Time <= Time.time + 1e-6f);
            foreach (PendingDestroy d in due) DestroyNow(d.Target);
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy of the scripts (children first for a
        /// GameObject), then the object leaves the tree and compares equal to null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.Components.ToArray())
                {
                    if (!(c is Transform)) DestroyComponent(c);
                }
                Transform t = go.transform;
                if (t.ParentTransform != null) t.ParentTransform.Children.Remove(t);
                t.ParentTransform = null;
                t.IsDestroyed = true;
                go.IsDestroyed = true;
                GameObjects.Remove(go);
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                DestroyComponent(component);
                return;
            }
            obj.IsDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.IsDestroyed) return;
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Deactivate(mb);
                StopCoroutinesOf(mb);
                Invokes.RemoveAll(i => i.Owner == mb);
                if (mb.Awoken) CallLifecycle(mb, "OnDestroy");
                Behaviours.Remove(mb);
                PendingStart.Remove(mb);
            }
            c.IsDestroyed = true;
            if (c.Owner != null) c.Owner.Components.Remove(c);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.IsDestroyed = true;
            foreach (Component c in go.Components) c.IsDestroyed = true;
        }

        internal static void MarkDontDestroyOnLoad(Object target)
        {
            var go = target as GameObject;
            var c = target as Component;
            if (c != null) go = c.gameObject;
            if (!Object.IsAlive(go)) return;
            RootOf(go.transform).gameObject.SceneHandle = DontDestroyOnLoadHandle;
        }

        // ---- instantiate -----------------------------------------------------------------------

        /// <summary>
        /// Instantiate: a GameObject (or the GameObject of a component) is copied with all its
        /// components and children; references to objects inside the copied tree point to the
        /// copies. Other objects (sprites, materials...) are copied member by member.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool placed, Vector3? position,
            Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceComponent = original as Component;
            GameObject sourceRoot = sourceComponent != null ? sourceComponent.gameObject : original as GameObject;
            if (sourceRoot == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                var from = pair.Key as Component;
                if (from != null) ObjectCopier.CopyFields(from, (Component)pair.Value, map);
            }

            Transform rt = root.transform;
            Transform st = sourceRoot.transform;
            if (parent != null)
            {
                rt.ParentTransform = parent;
                parent.Children.Add(rt);
            }
            if (placed)
            {
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }

            // The copies were built inactive; now they take the active state of their originals.
            root.ActiveSelf = sourceRoot.ActiveSelf;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                var from = pair.Key as GameObject;
                if (from != null && from != sourceRoot) ((GameObject)pair.Value).ActiveSelf = from.ActiveSelf;
            }
            ActivateTree(root);

            if (sourceComponent != null) return map[sourceComponent];
            return root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.layer = source.layer;
            map[source] = copy;
            foreach (Component c in source.Components)
            {
                if (c.IsDestroyed) continue;
                Component cc = CreateComponent(copy, c.GetType());
                copy.Components.Add(cc);
                var transform = cc as Transform;
                if (transform != null) copy.TransformComponent = transform;
                var mb = cc as MonoBehaviour;
                if (mb != null) Behaviours.Add(mb);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.Children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.ParentTransform = copy.transform;
                copy.transform.Children.Add(childCopy.transform);
            }
            return copy;
        }

        // ---- coroutines and invokes ------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!Object.IsAlive(owner) || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" +
                               (owner != null ? owner.name : "") + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved = false;
                bool failed = true;
                Call(co.Owner, () =>
                {
                    moved = top.MoveNext();
                    failed = false;
                });
                if (failed) co.Finish();
                if (co.Done) return;
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0) co.Finish();
                    continue;
                }

                object current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    co.Stack.Push(nested);
                    continue;
                }

                co.Waiting = current;
                co.YieldFrame = Time.FrameCount;
                var seconds = current as WaitForSeconds;
                co.ResumeTime = seconds != null ? Time.time + seconds.Seconds : 0f;
                return;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in Coroutines.ToArray())
            {
                if (co.Done) continue;
                if (!Object.IsAlive(co.Owner))
                {
                    co.Finish();
                    continue;
                }
                if (endOfFrame != co.Waiting is WaitForEndOfFrame) continue;
                if (!endOfFrame && co.YieldFrame >= Time.FrameCount) continue;
                if (!IsReady(co)) continue;
                Advance(co);
            }
            Coroutines.RemoveAll(c => c.Done);
        }

        private static bool IsReady(Coroutine co)
        {
            object w = co.Waiting;
            if (w is WaitForSeconds) return Time.time >= co.ResumeTime - 1e-6f;
            var other = w as Coroutine;
            if (other != null) return other.Done;
            var instruction = w as YieldInstruction;
            if (instruction != null) return !instruction.KeepWaiting;
            return true;
        }

        private static void StopCoroutinesOf(GameObject go)
        {
            foreach (Coroutine co in Coroutines)
            {
                if (co.Owner != null && co.Owner.Owner == go) co.Finish();
            }
        }

        private static void StopCoroutinesOf(MonoBehaviour mb)
        {
            foreach (Coroutine co in Coroutines)
            {
                if (co.Owner == mb) co.Finish();
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            Invokes.Add(new InvokeCall
            {
                Owner = owner,
                MethodName = methodName,
                Time = Time.time + Math.Max(0f, time),
                Rate = repeatRate
            });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            Invokes.RemoveAll(i => i.Owner == owner && (methodName == null || i.MethodName == methodName));
        }

        /// <summary>Calls the invokes that are due, each at most once per frame.</summary>
        private static void RunInvokes()
        {
            foreach (InvokeCall call in Invokes.ToArray())
            {
                if (!Invokes.Contains(call) || call.Time > Time.time + 1e-6f) continue;
                if (call.Rate > 0f) call.Time += call.Rate;
                else Invokes.Remove(call);
                if (!Object.IsAlive(call.Owner)) continue;
                MethodInfo m = FindMethod(call.Owner.GetType(), call.MethodName);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.MethodName +
                                   " couldn't be called.");
                    continue;
                }
                Call(call.Owner, () => m.Invoke(call.Owner, null));
            }
            Invokes.RemoveAll(i => !Object.IsAlive(i.Owner));
        }

        // ---- scenes ----------------------------------------------------------------------------

        private static SceneRecord AddScene(string name)
        {
            var record = new SceneRecord { Handle = ++_lastSceneHandle, Name = name };
            Scenes.Add(record);
            return record;
        }

        internal static SceneRecord FindScene(int handle)
        {
            return Scenes.Find(s => s.Handle == handle);
        }

        /// <summary>Inside a frame the load happens when the frame ends, as in Unity; outside a frame
        /// (from the host) it happens now.</summary>
        internal static void RequestSceneLoad(string name, LoadSceneMode mode)
        {
            SceneLoads.Add(new PendingSceneLoad { Name = name, Mode = mode });
            if (!InFrame) RunSceneLoads();
        }

        private static void RunSceneLoads()
        {
            while (SceneLoads.Count > 0)
            {
                PendingSceneLoad load = SceneLoads[0];
                SceneLoads.RemoveAt(0);
                LoadScene(load.Name, load.Mode);
            }
        }

        private static void LoadScene(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObjects.ToArray())
                {
                    if (go.IsDestroyed || go.transform.ParentTransform != null) continue;
                    if (go.SceneHandle != DontDestroyOnLoadHandle && !go.IsPrefabAsset) DestroyNow(go);
                }
                Scenes.Clear();
            }

            SceneRecord record = AddScene(name);
            int previous = CurrentSceneHandle;
            CurrentSceneHandle = record.Handle;
            Time.MarkLevelLoad();
            if (SceneBuilder != null)
            {
                // As in Unity, the scene's scripts wake only once all its objects exist, so the
                // builder can fill in their fields first.
                _buildingScene = true;
                try
                {
                    SceneBuilder(name);
                }
                finally
                {
                    _buildingScene = false;
                }
                foreach (GameObject go in GameObjects.ToArray())
                {
                    if (go.IsDestroyed || go.SceneHandle != record.Handle || go.transform.ParentTransform != null) continue;
                    ActivateTree(go);
                }
            }
            SceneManager.RaiseSceneLoaded(new Scene(record.Handle), mode);
            if (mode == LoadSceneMode.Additive) CurrentSceneHandle = previous;
        }

        internal sealed class SceneRecord
        {
            public int Handle;
            public string Name;
        }

        private sealed class PendingDestroy
        {
            public Object Target;
            public float Time;
        }

        private sealed class PendingSceneLoad
        {
            public string Name;
            public LoadSceneMode Mode;
        }

        private sealed class InvokeCall
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Time;
            public float Rate;
        }
    }

    /// <summary>Base of the objects a coroutine can yield to wait on.</summary>
    public class YieldInstruction
    {
        /// <summary>True while a coroutine yielding this must keep waiting.</summary>
        internal virtual bool KeepWaiting
        {
            get { return false; }
        }
    }

    /// <summary>Suspends a coroutine for the given seconds of scaled time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    /// <summary>Suspends a coroutine until the end of the current frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal int YieldFrame;
        internal float ResumeTime;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Push(routine);
        }

        internal void Stop()
        {
            Finish();
        }

        internal void Finish()
        {
            Done = true;
            Stack.Clear();
        }
    }
}
