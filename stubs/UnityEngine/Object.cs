// Stand-in for the game engine's scene objects (UnityEngine): Object, GameObject, Component,
// Behaviour and MonoBehaviour. Nothing is drawn; the objects keep their state so a script's effect
// can be read. Engine (Engine.cs) runs their lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        static GameObject RootOf(Object o) => o is GameObject g ? g : ((Component)o).gameObject;

        public static Object Instantiate(Object original)
        {
            Engine.Copy(RootOf(original), out var map);
            return map[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Engine.Copy(RootOf(original), out var map, position, rotation);
            return map[original];
        }

        public static void Destroy(Object o) => Engine.destroyQueue.Add(o);
        public static void DestroyObject(Object o) => Destroy(o);
        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
        public static void DontDestroyOnLoad(Object o) => RootOf(o).transform.root.gameObject.keep = true;

        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Engine.components)
                if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool activeSelf = true, keep;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public bool activeInHierarchy =>
            !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool active
        {
            get => activeInHierarchy;
            set { activeSelf = value; if (value) Engine.AwakeTree(this); }
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.Tree()) t.gameObject.activeSelf = state;
            if (state) Engine.AwakeTree(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            if (!Engine.building && activeInHierarchy) Engine.Awake(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponents<T>() where T : Component =>
            components.FindAll(c => !c.destroyed && c is T).ConvertAll(c => (T)c).ToArray();

        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true);

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public Renderer renderer => GetComponent<Renderer>();

        /// <summary>
        /// The whole argument is compared with object names, so a path such as a/b finds nothing
        /// here, while Unity treats slashes as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        /// <summary>
        /// A tag that no object has, even one never defined, gives null here; Unity throws a
        /// UnityException for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Engine.objects)
                if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Animation animation => gameObject.animation;
        public AudioSource audio => gameObject.audio;
        public Camera camera => gameObject.camera;
        public Renderer renderer => gameObject.renderer;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component
        {
            foreach (Transform t in transform.Tree())
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found) return found;
            return null;
        }

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so assigning it runs no code; in Unity it is a property whose setter
        /// calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
