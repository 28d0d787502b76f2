// Stand-in for the Unity engine (UnityEngine core): Object, GameObject, Component, Behaviour and
// MonoBehaviour as a plain object tree whose lifecycle the Engine frame loop drives. No rendering.
// Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to
    /// false, as in Unity.
    /// </summary>
    public class Object
    {
        private static int _lastInstanceId;

        private string _name = "";
        internal int InstanceId;
        internal bool IsDestroyed;

        public Object()
        {
            InstanceId = ++_lastInstanceId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return _name;
        }

        internal virtual void SetName(string value)
        {
            _name = value ?? "";
        }

        internal static bool IsAlive(Object o)
        {
            return (object)o != null && !o.IsDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = IsAlive(a);
            bool aliveB = IsAlive(b);
            if (!aliveA || !aliveB) return aliveA == aliveB;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return IsAlive(o);
        }

        public override bool Equals(object other)
        {
            if (other == null) return IsDestroyed;
            var o = other as Object;
            return (object)o != null && this == o;
        }

        public override int GetHashCode()
        {
            return InstanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>Destroys the object at the end of the current frame (or after delay seconds).</summary>
        public static void Destroy(Object obj, float delay)
        {
            Engine.ScheduleDestroy(obj, delay);
        }

        public static void Destroy(Object obj)
        {
            Engine.ScheduleDestroy(obj, 0f);
        }

        /// <summary>Keeps the root of the object's hierarchy when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            Engine.MarkDontDestroyOnLoad(target);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, position, rotation);
        }

        /// <summary>The first live, active object of the type (a component type or GameObject).</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type, false)) return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), false)) result.Add((T)o);
            return result.ToArray();
        }

        /// <summary>Copy for Instantiate of an object that is not part of a GameObject (assets).</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.InstanceId = ++_lastInstanceId;
            copy.IsDestroyed = false;
            return copy;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject Owner;

        public Component()
        {
            // AddComponent sets the owner before running the constructor, so field initialisers
            // and constructors can already reach gameObject.
            Owner = Engine.ConstructingOwner;
        }

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner != null ? Owner.transform : null; }
        }

        internal override string GetName()
        {
            return Owner != null ? Owner.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (Owner != null) Owner.name = value;
            else base.SetName(value);
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return Owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return Owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    /// <summary>A component that can be switched on and off.</summary>
    public class Behaviour : Component
    {
        [NonSerialized] private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }

        /// <summary>Enabled and on a GameObject that is active in the hierarchy.</summary>
        public bool isActiveAndEnabled
        {
            get { return _enabled && Owner != null && Owner.activeInHierarchy; }
        }
    }

    /// <summary>
    /// Base of the game's scripts. The Engine calls the lifecycle methods (Awake, OnEnable, Start,
    /// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) by name, whatever their visibility.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool Awoken;
        [NonSerialized] internal bool Started;
        [NonSerialized] internal bool IsOn;
        [NonSerialized] internal Action UpdateCall;
        [NonSerialized] internal Action FixedUpdateCall;
        [NonSerialized] internal Action LateUpdateCall;
        [NonSerialized] internal bool CallsResolved;

        /// <summary>
        /// Runs the routine up to its first yield now and then once per frame as its yield
        /// instructions allow. Returns null (and logs an error) when the GameObject is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        /// <summary>Calls the named method after time seconds and then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        /// <summary>Cancels the pending Invoke/InvokeRepeating calls of the named method.</summary>
        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }
    }

    /// <summary>An object of the scene: a Transform plus the components added to it.</summary>
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> Components = new List<Component>();
        [NonSerialized] internal Transform TransformComponent;
        [NonSerialized] internal bool ActiveSelf = true;
        [NonSerialized] internal int SceneHandle;
        [NonSerialized] internal bool IsPrefabAsset;
        private int _layer;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            SceneHandle = Engine.CurrentSceneHandle;
            TransformComponent = (Transform)Engine.CreateComponent(this, typeof(Transform));
            Components.Add(TransformComponent);
            Engine.Register(this);
        }

        /// <summary>Used by Instantiate: an empty, inactive shell that receives copied components.</summary>
        internal GameObject(string name, bool isShell)
        {
            this.name = name;
            ActiveSelf = false;
            SceneHandle = Engine.CurrentSceneHandle;
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return TransformComponent; }
        }

        /// <summary>The object itself.</summary>
        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return _layer; }
            set { _layer = value; }
        }

        public bool activeSelf
        {
            get { return ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!ActiveSelf) return false;
                Transform parent = TransformComponent != null ? TransformComponent.ParentTransform : null;
                return parent != null ? parent.gameObject.activeInHierarchy : !IsPrefabAsset;
            }
        }

        /// <summary>Activates or deactivates the object, calling OnEnable/OnDisable on its scripts
        /// and on those of its children whose active state in the hierarchy changes.</summary>
        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        /// <summary>The first component assignable to type (a class or an interface), or null.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in Components)
            {
                if (!c.IsDestroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>Searches this object and then its children, depth first.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = new List<Component>();
            Engine.CollectComponents(this, typeof(T), includeInactive, true, found);
            return found.Count > 0 ? (T)(object)found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<Component>();
            Engine.CollectComponents(this, typeof(T), includeInactive, false, found);
            var result = new T[found.Count];
            for (int i = 0; i < found.Count; i++) result[i] = (T)(object)found[i];
            return result;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component (and the ones its RequireComponent attributes ask for); when the
        /// object is active its Awake and OnEnable run now.</summary>
        public Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type);
        }

        /// <summary>Calls the named method (no argument) on every script of this object.</summary>
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, options);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] Types;

        public RequireComponent(Type requiredComponent)
        {
            Types = new[] { requiredComponent };
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            Types = new[] { requiredComponent, requiredComponent2 };
        }
    }

    /// <summary>Marks scripts that Unity also runs in the editor; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
