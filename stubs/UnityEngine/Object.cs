// Stand-in for Unity 4's UnityEngine.Object: Unity's null for destroyed objects, Instantiate (copying the
// fields Unity serializes), Destroy at the end of the frame, DontDestroyOnLoad. No asset database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object o)
        {
            return o is Object ? this == (Object)o : o == null && _destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        internal Object cloneShallow()
        {
            return (Object)MemberwiseClone();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
                Player.destroyLater(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go._dontDestroy = true;
        }

        public static Object Instantiate(Object original)
        {
            return Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, (Vector3?)position, (Quaternion?)rotation);
        }

        private static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            // Only a GameObject or a Component can be copied here. Any other Object fails the
            // cast, and a null original ends in a NullReferenceException. Unity clones any Object,
            // and for null it throws an ArgumentException.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> nodes = new List<GameObject>();
            collect(source.transform, nodes);
            foreach (GameObject node in nodes)
            {
                GameObject copy = new GameObject(node.name, false);
                copy.tag = node.tag;
                copy.layer = node.layer;
                copy._active = node._active;
                map[node] = copy;
                map[node.transform] = copy.transform;
            }
            foreach (GameObject node in nodes)
            {
                GameObject copy = (GameObject)map[node];
                foreach (Component c in node._components)
                {
                    if (c is Transform)
                        continue;
                    Component cc = c is MonoBehaviour
                        ? (Component)Activator.CreateInstance(c.GetType(), true)
                        : (Component)c.cloneShallow();
                    cc.copiedFrom(c);
                    map[c] = cc;
                    copy.attach(cc);
                }
            }
            foreach (GameObject node in nodes)
            {
                Transform t = node.transform, ct = (Transform)map[t];
                ct._localPosition = t._localPosition;
                ct._localRotation = t._localRotation;
                ct._localScale = t._localScale;
                if (node != source)
                    ct.setParentLocal((Transform)map[t._parent]);
                foreach (Component c in node._components)
                    if (c is MonoBehaviour)
                        copyFields(c, map[c], c.GetType(), map);
            }
            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation.Value;
            }
            else
            {
                root.transform.position = source.transform.position;
                root.transform.rotation = source.transform.rotation;
            }
            Player.register(nodes.ConvertAll(n => (GameObject)map[n]));
            return original is GameObject ? (Object)root : map[original];
        }

        private static void collect(Transform t, List<GameObject> nodes)
        {
            nodes.Add(t.gameObject);
            foreach (Transform child in t._children)
                collect(child, nodes);
        }

        // Campos que Unity serializa: publicos o [SerializeField], no estaticos ni [NonSerialized]
        internal static IEnumerable<FieldInfo> serializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && serializable(f.FieldType))
                        yield return f;
        }

        private static bool serializable(Type t)
        {
            if (t.IsArray)
                return serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsInterface);
        }

        private static void copyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in serializedFields(type))
                f.SetValue(to, copyValue(f.GetValue(from), map));
        }

        private static object copyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            Object o = value as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || t == typeof(string))
                return value;
            if (t.IsArray)
            {
                Array a = (Array)value, copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(copyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList)
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                    list.Add(copyValue(item, map));
                return list;
            }
            object clone = Activator.CreateInstance(t, true);
            copyFields(value, clone, t, map);
            return clone;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is dropped, so nothing can read it. In Unity the attribute keeps the
        /// type, and AddComponent adds that component along with the script.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
