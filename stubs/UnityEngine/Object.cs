// Stand-in for UnityEngine.Object and ScriptableObject: names, Instantiate (hierarchy clone with references remapped) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        [NonSerialized] internal bool _destroyed;
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        public virtual string name { get => _name; set => _name = value; }

        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// Clones the whole hierarchy of a GameObject (or of a component's GameObject, returning the
        /// clone's matching component) under parent, keeping local values; references to objects
        /// inside the hierarchy point at their clones. The clone is live: Awake/OnEnable run if active.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return (T)((Object)original).MemberwiseClone();
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CloneNode(source, map);
            foreach (var pair in map.Where(p => p.Key is Component))
            {
                foreach (FieldInfo f in SerializedFields(pair.Key.GetType()))
                {
                    f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
                }
            }
            clone.name = source.name + "(Clone)";
            if (parent != null)
            {
                clone.transform.SetParent(parent, false);
            }
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go._live = true;
                Engine._objects.Add(go);
            }
            Engine.Sync(clone);
            return (T)map[original];
        }

        /// <summary>Components of type T on active scene objects, as the host sees the screen.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine._objects.Where(go => go.IsOn).SelectMany(go => go._components.OfType<T>()).ToArray();

        public static void Destroy(Object obj)
        {
            if (Engine._ticking)
            {
                Engine._doomed.Add(obj);
            }
            else
            {
                Engine.DestroyNow(obj);
            }
        }

        private static GameObject CloneNode(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.transform.GetType(), source.name) { _activeSelf = source._activeSelf };
            map[source] = clone;
            foreach (Component c in source._components)
            {
                map[c] = c is Transform ? clone.transform : clone.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in source.transform._children)
            {
                CloneNode(child.gameObject, map).transform.Reparent(clone.transform);
            }
            return clone;
        }

        /// <summary>Arrays and lists are copied so the clone owns them; elements inside the hierarchy are remapped.</summary>
        private static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array || value is IList && value.GetType().IsGenericType)
            {
                var list = value is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                for (int i = 0; i < list.Count; i++)
                {
                    list[i] = Copy(list[i], map);
                }
                return list;
            }
            return value;
        }

        /// <summary>
        /// Like Unity's serializer: engine stand-in fields unless [NonSerialized]; game fields that are
        /// public or [SerializeField], not readonly and not delegates.
        /// </summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            if (!_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != typeof(object); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
                            (t.Assembly == typeof(Object).Assembly || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)));
                }
                _fields[type] = fields = list.ToArray();
            }
            return fields;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }
}
