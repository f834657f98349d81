// Stand-in for the Unity player's host loop: the scenes and resources that the example registers, and one
// frame at a time of Awake, Start, physics, Update, Invoke, LateUpdate, Destroy and LoadLevel, as Unity
// orders them. A script's exception is printed and the frame goes on. No rendering, sound or coroutines.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<Object, double>> _destroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<Tuple<MonoBehaviour, string, double>> _invokes = new List<Tuple<MonoBehaviour, string, double>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static string _scene;
        private static string _pendingLevel;
        private static bool _loading;
        private static bool _quit;

        // ===================================================== lo que usa el ejemplo

        public static void addScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        // Un prefab o recurso: fuera de toda escena, sin Awake
        public static T prefab<T>(T asset) where T : Object
        {
            GameObject go = asset as GameObject;
            if (go != null)
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject._inScene = false;
                    _objects.Remove(t.gameObject);
                }
            return asset;
        }

        // Arma objetos sin Awake: los prefabs y recursos se arman asi
        public static void loadAssets(Action build)
        {
            _loading = true;
            try
            {
                build();
            }
            finally
            {
                _loading = false;
            }
        }

        public static void addResource(string path, Object asset)
        {
            Resources.add(path, prefab(asset));
        }

        public static void start(string scene)
        {
            _pendingLevel = scene;
            endFrame();
        }

        public static bool hasQuit()
        {
            return _quit;
        }

        // Los objetos activos de las escenas cargadas, del mas antiguo al mas nuevo
        public static List<GameObject> objects()
        {
            List<GameObject> active = new List<GameObject>();
            foreach (GameObject go in _objects)
                if (!go._destroyed && go.activeInHierarchy)
                    active.Add(go);
            return active;
        }

        public static void frame()
        {
            Time.advance();
            runStarts();
            // No FixedUpdate is ever called, and physics runs once per frame before Update. Unity
            // calls FixedUpdate with each fixed physics step.
            Physics.step(Time.deltaTime);
            foreach (MonoBehaviour b in behaviours())
                if (b._started && running(b))
                    call(b, "Update", null);
            runInvokes();
            runStarts();
            foreach (MonoBehaviour b in behaviours())
                if (b._started && running(b))
                    call(b, "LateUpdate", null);
            Input.setKeyDown(KeyCode.None);
            endFrame();
        }

        // Vuelve al estado de un jugador que recien arranca (para las pruebas)
        public static void reset()
        {
            foreach (GameObject go in _objects.ToArray())
                if (!go._destroyed && go.transform._parent == null)
                    destroyTree(go);
            _objects.Clear();
            _destroys.Clear();
            _invokes.Clear();
            _scene = null;
            _pendingLevel = null;
            _quit = false;
            Time.reset();
            Input.setTouches();
            Input.setKeyDown(KeyCode.None);
            Input.setAcceleration(Vector3.zero);
            AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
            Physics.reset();
            Random.InitState(0);
        }

        // ===================================================== lo que usa el motor

        internal static string sceneName()
        {
            return _scene;
        }

        internal static void quit()
        {
            // Only a flag is set. Unity sends OnApplicationQuit to the scripts before it quits.
            _quit = true;
        }

        internal static void loadLevel(string name)
        {
            _pendingLevel = name;
        }

        internal static void register(List<GameObject> created)
        {
            foreach (GameObject go in created)
            {
                go._inScene = true;
                _objects.Add(go);
            }
            if (!_loading)
                foreach (GameObject go in created)
                    awake(go);
        }

        internal static void awake(GameObject go)
        {
            if (_loading || !go._inScene || !go.activeInHierarchy)
                return;
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b._awoken && !b._destroyed)
                {
                    b._awoken = true;
                    // Only Awake is called here. Unity calls OnEnable right after Awake for each
                    // enabled script, and this player never calls it.
                    call(b, "Awake", null);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
                awake(child.gameObject);
        }

        internal static void destroyLater(Object obj, float t)
        {
            _destroys.Add(new KeyValuePair<Object, double>(obj, Time.exact + t));
        }

        internal static void invoke(MonoBehaviour b, string method, float time)
        {
            _invokes.Add(Tuple.Create(b, method, Time.exact + time));
        }

        internal static void sendMessage(GameObject go, string message, object arg)
        {
            if (go._destroyed || !go.activeInHierarchy)
                return;
            foreach (Component c in go._components.ToArray())
                if (c is MonoBehaviour && !c._destroyed)
                    call((MonoBehaviour)c, message, arg);
        }

        // ===================================================== el frame

        private static List<MonoBehaviour> behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects)
                foreach (Component c in go._components)
                    if (c is MonoBehaviour)
                        list.Add((MonoBehaviour)c);
            return list;
        }

        private static bool running(MonoBehaviour b)
        {
            return !b._destroyed && b.enabled && b.gameObject._inScene && b.gameObject.activeInHierarchy;
        }

        private static void runStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour b in behaviours())
                    if (b._awoken && !b._started && running(b))
                    {
                        b._started = true;
                        call(b, "Start", null);
                        again = true;
                    }
            }
        }

        private static void runInvokes()
        {
            while (true)
            {
                Tuple<MonoBehaviour, string, double> next = null;
                foreach (var i in _invokes)
                    if (i.Item3 <= Time.exact && (next == null || i.Item3 < next.Item3))
                        next = i;
                if (next == null)
                    return;
                _invokes.Remove(next);
                if (!next.Item1._destroyed)
                    call(next.Item1, next.Item2, null);
            }
        }

        private static void endFrame()
        {
            foreach (var d in _destroys.ToArray())
                if (d.Value <= Time.exact)
                {
                    _destroys.Remove(d);
                    destroy(d.Key);
                }
            if (_pendingLevel == null)
                return;
            string level = _pendingLevel;
            _pendingLevel = null;
            foreach (GameObject go in _objects.ToArray())
                if (!go._destroyed && go.transform._parent == null && !go._dontDestroy)
                    destroyTree(go);
            Console.WriteLine("scene " + level);
            _scene = level;
            Action build;
            // By this point the old scene is already destroyed and sceneName already names the
            // missing level. Unity logs an error and keeps the current scene when a level cannot
            // be loaded.
            if (!_scenes.TryGetValue(level, out build))
            {
                Console.WriteLine("no " + level);
                return;
            }
            _loading = true;
            try
            {
                build();
            }
            finally
            {
                _loading = false;
            }
            // Awake is the last message of a load here. Unity 4 also sends OnLevelWasLoaded to the
            // scripts once the new scene is in.
            foreach (GameObject go in _objects.ToArray())
                if (go.transform._parent == null)
                    awake(go);
        }

        private static void destroy(Object obj)
        {
            if (obj._destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                destroyTree(go);
                return;
            }
            Component c = (Component)obj;
            if (c is MonoBehaviour && ((MonoBehaviour)c)._awoken)
                call((MonoBehaviour)c, "OnDestroy", null);
            c._destroyed = true;
            c.gameObject._components.Remove(c);
        }

        private static void destroyTree(GameObject go)
        {
            if (go.transform._parent != null)
                go.transform._parent._children.Remove(go.transform);
            List<GameObject> nodes = new List<GameObject>();
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                nodes.Add(t.gameObject);
            // OnDestroy is called with no OnDisable before it. Unity calls OnDisable on enabled
            // scripts before OnDestroy.
            foreach (GameObject node in nodes)
                foreach (Component c in node._components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c)._awoken && !c._destroyed)
                        call((MonoBehaviour)c, "OnDestroy", null);
            foreach (GameObject node in nodes)
            {
                node._destroyed = true;
                foreach (Component c in node._components)
                    c._destroyed = true;
                _objects.Remove(node);
            }
        }

        private static void call(MonoBehaviour b, string message, object arg)
        {
            Type type = b.GetType();
            string key = type.FullName + "." + message;
            MethodInfo m;
            if (!_methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == message && candidate.GetParameters().Length <= 1)
                            m = candidate;
                _methods[key] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                Console.WriteLine("exception " + inner.GetType().Name + ": " + inner.Message + " in " + type.Name + "." + message);
            }
        }
    }
}
