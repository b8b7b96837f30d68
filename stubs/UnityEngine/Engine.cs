// Stand-in for the game engine's player loop (UnityEngine): scene loading, Awake/Start/Update
// calls, messages by method name, copying objects for Instantiate and destroying them. The host
// (example/) calls Load and Frame; nothing here draws anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every GameObject and Component in creation order, and that order decides which script
    /// gets Awake, Start and each update first. Load runs a scene builder with building set, which
    /// holds back AwakeTree, and then awakes each active component once. Messages are matched by
    /// name and argument count through reflection. Each lookup, a miss included, is cached in
    /// methods.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building;
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The live objects of the scene, in the order they were made.</summary>
        public static List<GameObject> Objects => objects.FindAll(g => !g.destroyed);

        /// <summary>Empties the scene, the DontDestroyOnLoad objects too, and sets time and input back.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Objects) DestroyNow(g);
            destroyQueue.Clear();
            later.Clear();
            Time.timeScale = 1f;
            Application.pendingLevel = -1;
            Input.EndFrame();
        }

        /// <summary>Destroys the scene's objects but the kept ones, runs the level's builder, then every Awake.</summary>
        public static void Load(int level)
        {
            if (!Application.builders.TryGetValue(level, out Action build)) throw new ArgumentException("no scene " + level);
            foreach (GameObject g in Objects)
                if (g.transform.parent == null && !g.keep) DestroyNow(g);
            Application.loadedLevel = level;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
        }

        /// <summary>One frame: Start, FixedUpdate and the physics step, Update, LateUpdate, the
        /// frame's Destroy calls and a pending LoadLevel; true when it loaded a scene.</summary>
        public static bool Frame()
        {
            Time.deltaTime = Time.frameTime * Time.timeScale;
            foreach (Behaviour b in Running(false))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (Action a in later.ToArray())
            {
                later.Remove(a);
                try { a(); }
                catch (Exception e) { Console.WriteLine($"Exception in a service's answer: {e.GetType().Name}: {e.Message}"); }
            }
            // FixedUpdate runs once per frame here, with the frame's deltaTime, whereas Unity runs
            // it zero or more times per frame at its fixed step.
            if (Time.deltaTime > 0)
            {
                foreach (Behaviour b in Running(true)) Call(b, "FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            foreach (Behaviour b in Running(true)) Call(b, "Update");
            foreach (Behaviour b in Running(true)) Call(b, "LateUpdate");
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            if (Application.pendingLevel >= 0)
            {
                int level = Application.pendingLevel;
                Application.pendingLevel = -1;
                Load(level);
                return true;
            }
            return false;
        }

        /// <summary>Runs an outside service's answer in the next frame.</summary>
        internal static void Later(Action answer) => later.Add(answer);

        static IEnumerable<Behaviour> Running(bool started)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b && b.started == started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                    yield return b;
        }

        /// <summary>Sends a message to every script of every active object, as the engine does for
        /// OnApplicationPause.</summary>
        public static void SendToAll(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
                    Call(c, methodName, value);
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (c is MonoBehaviour) Call(c, "Awake");
        }

        internal static void AwakeTree(GameObject g)
        {
            if (building) return;
            foreach (Transform t in g.transform.Tree())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToArray()) Awake(c);
        }

        internal static void SendMessage(GameObject g, string methodName, object value, bool hasValue)
        {
            if (!g.activeInHierarchy) return;
            // When no component has the method, nothing is logged here, whereas Unity's
            // SendMessage by default logs an error for a message with no receiver.
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                {
                    if (hasValue) Call(c, methodName, value); else Call(c, methodName);
                }
        }

        /// <summary>Calls a method by name, private ones too; a throw inside it is printed and play
        /// goes on. A value is passed where the method takes one.</summary>
        internal static void Call(object target, string methodName, params object[] args)
        {
            Type type = target.GetType();
            MethodInfo m = Find(type, methodName, args.Length);
            if (m == null && args.Length > 0) m = Find(type, methodName, 0);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Console.WriteLine($"Exception in {type.Name}.{methodName}: {inner.GetType().Name}: {inner.Message}");
            }
        }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
            return methods[(type, name, parameters)] = found;
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.Tree())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) DestroyNow(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
                return;
            }
            var component = (Component)o;
            if (component.awoken && component is MonoBehaviour) Call(component, "OnDestroy");
            component.destroyed = true;
            components.Remove(component);
        }

        /// <summary>Copies an object tree for Instantiate: each component a new instance with its
        /// public and [SerializeField] fields copied, references into the tree pointed at the copies.
        /// The copy is active, and its Awake runs at once.</summary>
        internal static GameObject Copy(GameObject original, out Dictionary<Object, Object> map,
                                        Vector3? position = null, Quaternion? rotation = null)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(original, null, map, pairs);
            // The copy's root is always made active here, whereas Unity's Instantiate keeps the
            // original's active state.
            copy.activeSelf = true;
            copy.transform.position = position ?? original.transform.position;
            copy.transform.rotation = rotation ?? original.transform.rotation;
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            building = wasBuilding;
            AwakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<Object, Object> map,
                                   List<(Component, Component)> pairs)
        {
            var g = new GameObject(from.name) { tag = from.tag, layer = from.layer, activeSelf = from.activeSelf };
            map[from] = g;
            map[from.transform] = g.transform;
            if (parent != null) g.transform.parent = parent;
            g.transform.localPosition = from.transform.localPosition;
            g.transform.localRotation = from.transform.localRotation;
            g.transform.localScale = from.transform.localScale;
            foreach (Component c in from.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component made = g.AddComponent(c.GetType());
                    map[c] = made;
                    pairs.Add((c, made));
                }
            foreach (Transform child in from.transform.children.ToArray())
                CopyTree(child.gameObject, g.transform, map, pairs);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(Remap(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                // Values other than engine objects, arrays and generic lists are shared with the
                // original, so a plain class field points at the same instance. Unity's
                // Instantiate gives a [Serializable] class field its own copy.
                default:
                    return value;
            }
        }
    }
}
