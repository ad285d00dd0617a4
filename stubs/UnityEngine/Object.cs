// Stand-in for the Unity 4 engine (Unity itself cannot run here): the object model.
// Objects, GameObjects, components and behaviours, with the lifetime rules the game's scripts rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        /// <summary>
        /// This compares references only, so a destroyed object does not equal null here, while
        /// Unity's Equals treats it as null just as == does.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { if (obj) Host.destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t)); }
        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = obj is GameObject ? ((GameObject)obj).transform : ((Component)obj).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        /// <summary>
        /// Passing a Component fails the cast here, unlike Unity, which clones the component's
        /// GameObject and returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original) { return Host.Clone((GameObject)original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone((GameObject)original, position, rotation); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool asset, kept;
        bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Host.objects.Add(this);
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Host.Refresh(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T) return (T)c;
            return null;
        }

        public T AddComponent<T>() where T : Component, new() { return Attach(new T()); }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            if ((Component)c is Behaviour) Host.Refresh((Behaviour)(Component)c);
            return c;
        }
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found) where T : Component
        {
            foreach (Component c in t.gameObject.components)
                if (c is T) found.Add((T)c);
            foreach (Transform child in t.children)
                if (child.gameObject.activeSelf) Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;
        [NonSerialized] internal bool awoken, started, onEnabled;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; Host.Refresh(this); }
        }

        internal bool live { get { return _enabled && awoken && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// This returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine that
        /// another coroutine can yield on.
        /// </summary>
        public void StartCoroutine(System.Collections.IEnumerator routine) { Host.StartRoutine(this, routine, null); }
        public void StartCoroutine(string methodName) { StartCoroutine(methodName, null); }
        public void StartCoroutine(string methodName, object value)
        {
            object[] args = value == null ? new object[0] : new object[] { value };
            // A missing method throws MissingMethodException here, where Unity only logs that the
            // coroutine couldn't be started.
            Host.StartRoutine(this, (System.Collections.IEnumerator)Host.Call(this, methodName, args, true), methodName);
        }
        public void StopCoroutine(string methodName) { Host.routines.RemoveAll(r => r.owner == this && r.name == methodName); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.invokes.Add(new Host.Timer { owner = this, name = methodName, due = Time.now + time, rate = repeatRate }); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
    }
}
