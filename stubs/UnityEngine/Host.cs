// Stand-in for the Unity 4 engine (Unity itself cannot run here): the host controls and the frame
// loop. The host registers scene builders and assets, loads scenes, runs frames of 1/30 s, and
// passes on the player's input and the events that physics and the renderer would send.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public object wait; public double until; public int frame; }
        internal class Timer { public MonoBehaviour owner; public string name; public double due; public float rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        internal static AsyncOperation loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        // While above 0 (before the first scene, while a scene is built or an object copied) nothing wakes.
        static int hold = 1;
        static int frame;
        static double fixedClock;

        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool quit;

        public static void Scene(string name, Action build) { scenes[name] = build; }

        // Marks a built hierarchy as an asset: it is in no scene and gets no messages.
        public static GameObject Asset(GameObject root, string resourcePath = null)
        {
            foreach (Transform t in Tree(root.transform))
            {
                t.gameObject.asset = true;
                objects.Remove(t.gameObject);
            }
            if (resourcePath != null) Resources.assets[resourcePath] = root;
            return root;
        }

        public static void Start(string scene)
        {
            LoadScene(scene);
            hold = 0;
            WakeAll();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 30); i > 0; i--) Frame();
        }

        public static void Press(KeyCode key) { Input.pressed.Add(key); }
        public static void Axis(string name, float value) { Input.axes[name] = value; }
        public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, 0); }
        public static void ScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void PrefsFile(string path) { PlayerPrefs.Load(path); }

        // Inactive objects too; a copy made by Instantiate is found by its original's name, and a
        // path such as PlayerCar/wheelBL names a child of the first object.
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            GameObject go = objects.FirstOrDefault(o => o.name == path[0]) ?? objects.FirstOrDefault(o => o.name == path[0] + "(Clone)");
            for (int i = 1; i < path.Length && go != null; i++)
                go = go.transform.children.Select(t => t.gameObject).FirstOrDefault(c => c.name == path[i]);
            return go;
        }

        // A message to every enabled behaviour of an active object, as the engine sends it.
        public static void Send(GameObject target, string message, object arg = null)
        {
            foreach (Component c in target.components.ToArray())
                if (c is Behaviour && ((Behaviour)c).live)
                    Call(c, message, arg == null ? new object[0] : new[] { arg });
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.Concat(Resources.assets.Values.OfType<GameObject>()).ToList())
                foreach (Transform t in Tree(go.transform))
                {
                    t.gameObject.destroyed = true;
                    foreach (Component c in t.gameObject.components) c.destroyed = true;
                }
            objects.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
            Resources.assets.Clear(); PlayerPrefs.values.Clear(); PlayerPrefs.file = null;
            Input.pressed.Clear(); Input.axes.Clear(); Input.acceleration = Vector3.zero;
            Errors.Clear();
            loading = null; quit = false; hold = 1; frame = 0; fixedClock = 0;
            Time.now = 0; Time.timeScale = 1; Time.deltaTime = 0;
            // The screen size starts at a fixed 1920 by 1080 here, while in Unity it comes from
            // the display or window.
            Screen.width = 1920; Screen.height = 1080; AudioListener.volume = 1;
            Application.loadedLevelName = null;
            Random.source = new System.Random(1);
        }

        static void Frame()
        {
            frame++;
            if (loading != null)
            {
                LoadScene(loading.level);
                loading.isDone = true;
                loading = null;
            }
            float dt = 1 / 30f * Time.timeScale;
            foreach (Behaviour b in Behaviours())
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", new object[0]);
                }
            // Unlike Unity, whose frames follow the real clock, every frame here lasts exactly
            // 1/30 s times timeScale. With 0.02 s fixed steps, frames get one, two, then two
            // FixedUpdate calls in turn: 0.0333 gives one step and leaves 0.0133, then 0.0467
            // gives two and leaves 0.0067, then 0.04 gives two and leaves 0. That makes 50 steps
            // per second at timeScale 1.
            for (fixedClock += dt; fixedClock >= 0.02 - 1e-6; fixedClock -= 0.02)
            {
                Time.deltaTime = 0.02f;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = dt;
            Time.now += dt;
            Broadcast("Update");
            foreach (Timer t in invokes.ToArray())
                while (t.due <= Time.now && invokes.Contains(t))
                {
                    if (t.rate <= 0) invokes.Remove(t);
                    t.due += t.rate;
                    Call(t.owner, t.name, new object[0]);
                }
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.frame != frame && Ready(r)) Step(r);
            Broadcast("LateUpdate");
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
                if (d.Value <= Time.now)
                {
                    destroys.Remove(d);
                    DestroyNow(d.Key);
                }
            Input.pressed.Clear();
        }

        static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.kept) DestroyNow(go);
            hold++;
            scenes[name]();
            hold--;
            // No OnLevelWasLoaded message is sent once the scene is built, unlike Unity, which
            // sends it to the scripts after a level loads.
            Application.loadedLevelName = name;
            if (hold == 0) WakeAll();
        }

        static void WakeAll()
        {
            foreach (Behaviour b in Behaviours()) Refresh(b);
        }

        static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            foreach (Transform child in t.children.ToArray())
                foreach (Transform d in Tree(child)) yield return d;
        }

        static List<Behaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<Behaviour>()).ToList();
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.live && b.started) Call(b, message, new object[0]);
        }

        internal static void Refresh(GameObject go)
        {
            foreach (Transform t in Tree(go.transform))
                foreach (Behaviour b in t.gameObject.components.OfType<Behaviour>().ToArray()) Refresh(b);
        }

        // Awake on the first activation, then OnEnable or OnDisable as the behaviour goes live or not.
        internal static void Refresh(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (hold > 0 || b.destroyed || go.asset) return;
            if (!b.awoken && go.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake", new object[0]);
            }
            if (!go.activeInHierarchy) routines.RemoveAll(r => r.owner == b);
            bool live = b.live;
            if (live != b.onEnabled)
            {
                b.onEnabled = live;
                Call(b, live ? "OnEnable" : "OnDisable", new object[0]);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            GameObject go = obj as GameObject;
            List<Component> parts = go == null ? new List<Component> { (Component)obj } : Tree(go.transform).SelectMany(t => t.gameObject.components).ToList();
            // Only OnDisable is sent on destruction here, while Unity also sends OnDestroy to each
            // behaviour that had been awoken.
            foreach (Behaviour b in parts.OfType<Behaviour>())
                if (b.onEnabled)
                {
                    b.onEnabled = false;
                    Call(b, "OnDisable", new object[0]);
                }
            foreach (Component c in parts) c.destroyed = true;
            if (go == null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            foreach (Transform t in Tree(go.transform))
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            routines.RemoveAll(r => r.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static object Call(Component target, string name, object[] args, bool report = false)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null)
            {
                if (report) throw new MissingMethodException(target.GetType().Name, name);
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] pass = ps.Select((p, i) => i >= args.Length ? p.DefaultValue : p.ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], p.ParameterType)).ToArray();
            try
            {
                return m.Invoke(target, pass);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        // Messages are found by name, private ones and those of base classes included.
        static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[key] = m;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            if (body == null) return;
            Routine r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        static bool Ready(Routine r)
        {
            if (r.wait is WaitForSeconds) return Time.now >= r.until;
            if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
            if (r.wait is WWW) return ((WWW)r.wait).isDone;
            return true;
        }

        static void Step(Routine r)
        {
            bool more;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Console.WriteLine("Exception in coroutine of " + r.owner.GetType().Name + ": " + e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            WaitForSeconds w = r.wait as WaitForSeconds;
            if (w != null) r.until = Time.now + w.seconds;
        }

        // Instantiate: copies the hierarchy, its components and their serialized fields; references
        // into the copied hierarchy point at the copies. The copy wakes at once if active.
        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            hold++;
            GameObject root = CopyTree(original.transform, null, map);
            root.name = original.name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            hold--;
            if (hold == 0) Refresh(root);
            return root;
        }

        static GameObject CopyTree(Transform source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.gameObject.tag, layer = source.gameObject.layer };
            if (!source.gameObject.activeSelf) go.SetActive(false);
            map[source.gameObject] = go;
            map[source] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            go.transform.localScale = source.localScale;
            foreach (Component c in source.gameObject.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.children) CopyTree(child, go.transform, map);
            return go;
        }

        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Host).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value, copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
                return copy;
            }
            if (value is IList && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // A value of any other type, such as a Dictionary or a class without [Serializable],
            // ends up shared by reference between the original and the copy. Unity does not
            // serialize such fields, so its copy keeps its own initial value.
            return value;
        }
    }
}
