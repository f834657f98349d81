// Stand-in for Unity 4's GameObject: components, tags, activation, and Find / FindWithTag over the active
// objects of the loaded scenes (oldest first). No layers' names, no SendMessage, no prefab links.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _active = true;
        internal bool _inScene;
        internal bool _dontDestroy;
        private readonly Transform _transform;

        /// <summary>
        /// A plain field that accepts any text, while Unity throws when it is set to a tag the
        /// project does not define.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            _transform = new Transform();
            attach(_transform);
            if (register)
                Player.register(new List<GameObject> { this });
        }

        internal void attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get { return _active && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _active = value;
            if (!was && activeInHierarchy && _inScene)
                Player.awake(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (type.IsInstanceOfType(c) && !c._destroyed)
                    return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
                if (c.GetType().Name == type && !c._destroyed)
                    return c;
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>();
            collect(this, found, includeInactive);
            return found.ToArray();
        }

        private static void collect<T>(GameObject go, List<T> found, bool includeInactive) where T : Component
        {
            if (!includeInactive && !go.activeInHierarchy)
                return;
            foreach (Component c in go._components)
                if (c is T && !c._destroyed)
                    found.Add((T)c);
            foreach (Transform child in go._transform._children.ToArray())
                collect(child.gameObject, found, includeInactive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            attach(c);
            if (_inScene && activeInHierarchy)
                Player.awake(this);
            return c;
        }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>
        /// Compares the whole name only, while Unity's Find also takes a path with slashes through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Player.objects())
                if (go.name == name)
                    return go;
            return null;
        }

        /// <summary>
        /// Gives null for any tag that no object carries, while Unity throws when the tag is not
        /// defined in its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Player.objects())
                if (go.tag == tag)
                    return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Player.objects().FindAll(go => go.tag == tag).ToArray();
        }
    }
}
