// Stand-in for Unity 4's Component, Behaviour and MonoBehaviour: the shortcut properties, enabled, and
// Invoke on scaled time. Messages (Awake, Start, Update, ...) are sent by Player. No coroutines.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        /// <summary>
        /// This is read-only in the stub, while Unity's Component.tag can also be set.
        /// </summary>
        public string tag { get { return _gameObject.tag; } }

        public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
        public Collider collider { get { return _gameObject.collider; } }
        public AudioSource audio { get { return _gameObject.audio; } }
        public Camera camera { get { return _gameObject.camera; } }

        // Lo que cada componente copia al ser instanciado, ademas de sus campos
        internal virtual void copiedFrom(Component original)
        {
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>
        /// Only the flag is stored here, unlike Unity, which also calls OnEnable or OnDisable when
        /// it changes.
        /// </summary>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        internal override void copiedFrom(Component original)
        {
            _enabled = ((Behaviour)original)._enabled;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public void Invoke(string methodName, float time)
        {
            Player.invoke(this, methodName, time);
        }
    }
}
