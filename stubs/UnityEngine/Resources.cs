// Stand-in for UnityEngine.Resources: prefabs and ScriptableObjects from JSON, sprites from PNG, blank Material/AudioClip placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads &lt;AppContext.BaseDirectory&gt;/Resources/&lt;path&gt;.json or .png. A prefab loads as a template
    /// GameObject (not in the scene, no messages); Instantiate makes live copies. Assets are cached per path.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>A component type gives that component of the prefab's root; Texture2D gives a PNG sprite's texture.</summary>
        public static Object Load(string path, Type type)
        {
            if (!_cache.TryGetValue(path, out Object asset))
            {
                asset = Read(path, type);
                _cache[path] = asset;
            }
            return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type)
                : asset is Sprite s && type == typeof(Texture2D) ? s.texture
                : type.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object Read(string path, Type type)
        {
            string file = Path.Combine(Root, path), name = Path.GetFileName(path);
            // Unlike Unity, which loads Resources assets from data built into the player, this
            // stub reads loose .json and .png files under the app's base directory at run time.
            if (File.Exists(file + ".json"))
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".json"));
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("type", out JsonElement typeName))
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(FindType(typeName.GetString()));
                    so.name = name;
                    _cache[path] = so;
                    Fill(so, root, null);
                    return so;
                }
                GameObject prefab = Build(root);
                _cache[path] = prefab;
                Wire(prefab, root, prefab);
                return prefab;
            }
            if (File.Exists(file + ".png"))
            {
                Texture2D texture = Png.Read(file + ".png");
                texture.name = name;
                return new Sprite { name = name, texture = texture, textureRect = new Rect(0, 0, texture.width, texture.height) };
            }
            // A missing Material or AudioClip becomes a blank, named new instance here, whereas
            // Unity's Resources.Load returns null for any path it cannot find.
            if (type != typeof(Material) && type != typeof(AudioClip))
            {
                return null;
            }
            var placeholder = (Object)Activator.CreateInstance(type);
            placeholder.name = name;
            return placeholder;
        }

        /// <summary>First pass: the node tree with its components; a component type already on the node is reused.</summary>
        private static GameObject Build(JsonElement node)
        {
            var go = new GameObject(typeof(Transform), node.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject")
            {
                _activeSelf = !node.TryGetProperty("active", out JsonElement active) || active.GetBoolean()
            };
            foreach (JsonElement c in Items(node, "components"))
            {
                Type t = FindType(c.GetProperty("type").GetString());
                if (!go._components.Any(x => x.GetType() == t))
                {
                    go.AddComponent(t);
                }
            }
            foreach (JsonElement child in Items(node, "children"))
            {
                Build(child).transform.Reparent(go.transform);
            }
            return go;
        }

        /// <summary>Second pass, once every node exists: the component fields.</summary>
        private static void Wire(GameObject go, JsonElement node, GameObject root)
        {
            foreach (JsonElement c in Items(node, "components"))
            {
                Type t = FindType(c.GetProperty("type").GetString());
                Fill(go._components.First(x => x.GetType() == t), c, root);
            }
            int i = 0;
            foreach (JsonElement child in Items(node, "children"))
            {
                Wire(go.transform.GetChild(i++).gameObject, child, root);
            }
        }

        private static IEnumerable<JsonElement> Items(JsonElement node, string name) =>
            node.TryGetProperty(name, out JsonElement items) ? items.EnumerateArray() : Enumerable.Empty<JsonElement>();

        /// <summary>Sets fields or settable properties (any visibility, base classes too) from the JSON object's members.</summary>
        private static void Fill(object target, JsonElement json, GameObject root)
        {
            foreach (JsonProperty p in json.EnumerateObject().Where(p => p.Name != "type" || !(target is Object)))
            {
                MemberInfo member = null;
                for (Type t = target.GetType(); member == null && t != null; t = t.BaseType)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    member = (MemberInfo)t.GetField(p.Name, flags) ?? t.GetProperty(p.Name, flags);
                }
                if (member is FieldInfo f)
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType, root));
                }
                else if (member is PropertyInfo prop)
                {
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, root));
                }
                else
                {
                    throw new InvalidDataException($"{target.GetType().Name} has no field '{p.Name}'");
                }
            }
        }

        private static object Convert(JsonElement v, Type t, GameObject root)
        {
            float F(int i) => v[i].GetSingle();
            if (v.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (t == typeof(string) || t == typeof(bool))
            {
                return t == typeof(bool) ? v.GetBoolean() : v.GetString();
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Color))
            {
                return new Color(F(0), F(1), F(2), v.GetArrayLength() > 3 ? F(3) : 1);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3))
            {
                var vector = new Vector3(F(0), F(1), v.GetArrayLength() > 2 ? F(2) : 0);
                return t == typeof(Vector2) ? (object)(Vector2)vector : vector;
            }
            if (t == typeof(AnimationCurve))
            {
                return new AnimationCurve(v.EnumerateArray().Select(k => new Keyframe(k[0].GetSingle(), k[1].GetSingle())).ToArray());
            }
            if (t.IsArray)
            {
                object[] items = v.EnumerateArray().Select(x => Convert(x, t.GetElementType(), root)).ToArray();
                var array = Array.CreateInstance(t.GetElementType(), items.Length);
                items.CopyTo(array, 0);
                return array;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                string s = v.GetString();
                if (root != null && !s.StartsWith("res:") && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
                {
                    Transform node = (s.Length == 0 ? root.transform : root.transform.Find(s))
                        ?? throw new InvalidDataException($"{root.name} has no node '{s}'");
                    return t == typeof(GameObject) ? node.gameObject : node.GetComponent(t);
                }
                return Load(s.StartsWith("res:") ? s.Substring(4) : s, t);
            }
            object nested = Activator.CreateInstance(t, true);
            Fill(nested, v, root);
            return nested;
        }

        /// <summary>An engine object type by simple (or full) class name, searched across the loaded assemblies.</summary>
        private static Type FindType(string name)
        {
            if (!_types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                    {
                        try
                        {
                            return a.GetTypes();
                        }
                        catch (ReflectionTypeLoadException e)
                        {
                            return e.Types.Where(x => x != null).ToArray();
                        }
                    })
                    .FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Object).IsAssignableFrom(x))
                    ?? throw new InvalidDataException($"unknown type '{name}'");
                _types[name] = type;
            }
            return type;
        }
    }
}
