// Stand-in for Unity (UnityEngine), not the real engine: objects, components and the messages that Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aliveA = !(a is null) && !a.destroyed, aliveB = !(b is null) && !b.destroyed;
            return aliveA || aliveB ? ReferenceEquals(a, b) : true;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroys at once, children and components included, whereas Unity defers destruction
        /// until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => obj?.Vanish();
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? (target as Component).gameObject).kept = true;
        internal virtual void Vanish() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        // Sends Awake, OnEnable and OnDisable where this object's change of state calls for them.
        internal void Refresh()
        {
            foreach (var component in components.ToArray()) (component as Behaviour)?.Refresh();
            foreach (var child in transform.children.ToArray()) child.gameObject.Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            (component as Behaviour)?.Refresh();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components) if (component is T found) return found;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (var component in components) if (component is T match) found.Add(match);
            // Inactive children are searched here as well; Unity's GetComponentsInChildren<T>()
            // skips inactive ones unless asked to include them.
            foreach (var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        // What physics and animation would send (trigger contacts, animation events) comes this way from the host.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            // A method that no component has is silently ignored, whereas Unity's default
            // SendMessage logs an error when there is no receiver.
            foreach (var component in components.ToArray()) (component as Behaviour)?.Call(methodName, value == null ? new object[0] : new[] { value });
        }

        /// <summary>
        /// Only an exact name matches, with no path lookup through slashes as in Unity.
        /// </summary>
        public static GameObject Find(string name) => all.Find(g => g.name == name && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal override void Vanish()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.Vanish();
            foreach (var component in components.ToArray()) component.Vanish();
            destroyed = true;
            all.Remove(this);
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void Vanish()
        {
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        bool isEnabled = true, awoken, on;

        public bool enabled { get => isEnabled; set { isEnabled = value; Refresh(); } }
        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;

        internal void Refresh()
        {
            if (!awoken && !destroyed && gameObject.activeInHierarchy)
            {
                awoken = true;
                Call("Awake");
            }
            if (on != isActiveAndEnabled)
            {
                on = !on;
                Call(on ? "OnEnable" : "OnDisable");
            }
        }

        internal override void Vanish()
        {
            base.Vanish();
            // Only OnDisable is sent here; Unity also sends OnDestroy to a destroyed behaviour.
            Refresh();
        }

        // Calls a message as Unity does: found by name on the class or its bases, whatever its access.
        internal void Call(string method, params object[] args)
        {
            var key = (GetType(), method, args.Length);
            if (!messages.TryGetValue(key, out var found))
            {
                for (var type = GetType(); type != null && found == null; type = type.BaseType)
                    found = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == method && m.GetParameters().Length == args.Length);
                messages[key] = found;
            }
            try { found?.Invoke(this, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutine.Step();
            if (!coroutine.done) Engine.coroutines.Add(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Parent rotation and scale are ignored; Unity rotates and scales the local position
            // by them.
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        // The parents' rotations are not combined here: rotation is the local one.
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            // The local position is kept, so the world position changes; Unity's SetParent keeps
            // the world position by default.
            parent = newParent;
            newParent?.children.Add(this);
            gameObject.Refresh();
        }

        /// <summary>
        /// Only direct children with that exact name are found, with no path lookup through slashes
        /// as in Unity.
        /// </summary>
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);
    }
}
