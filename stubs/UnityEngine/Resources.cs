// Plain stand-in for the engine (UnityEngine): Resources.Load reading the JSON views and assets beside the build (see DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = LoadAsset(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void Reset() => s_Cache.Clear();

        // Prefabs become inactive-in-scene templates (no messages); Instantiate clones them.
        static Object LoadAsset(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached)) return cached;
            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
            JsonElement json = doc.RootElement;
            var pending = new List<Action>();
            Object asset;
            if (json.TryGetProperty("type", out JsonElement typeName) && !json.TryGetProperty("components", out _))
            {
                asset = (Object)Activator.CreateInstance(FindType(typeName.GetString(), typeof(Object)), true);
                asset.name = Path.GetFileName(path);
                Cloner.FillNulls(asset);
                SetFields(asset, json, null, pending);
            }
            else asset = BuildObject(json, null, Path.GetFileName(path), pending, null);
            s_Cache[path] = asset;
            foreach (Action set in pending) set();
            return asset;
        }

        static GameObject BuildObject(JsonElement json, Transform parent, string defaultName, List<Action> pending, GameObject root)
        {
            string name = json.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            bool rect = false;
            if (json.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement c in comps.EnumerateArray()) rect |= c.GetProperty("type").GetString() == "RectTransform";
            var go = new GameObject(name, false, rect ? typeof(RectTransform) : typeof(Transform));
            root = root ?? go;
            if (json.TryGetProperty("active", out JsonElement active)) go.m_ActiveSelf = active.GetBoolean();
            if (json.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
            if (json.TryGetProperty("layer", out JsonElement layer))
                go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            if (comps.ValueKind == JsonValueKind.Array)
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Type type = FindType(c.GetProperty("type").GetString(), typeof(Component));
                    Component comp;
                    if (typeof(Transform).IsAssignableFrom(type)) comp = go.transform;
                    else
                    {
                        comp = (Component)Activator.CreateInstance(type, true);
                        comp.m_GameObject = go;
                        go.m_Components.Add(comp);
                        Cloner.FillNulls(comp);
                    }
                    SetFields(comp, c, root, pending);
                }
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) BuildObject(child, go.transform, "GameObject", pending, root);
            return go;
        }

        static Type FindType(string name, Type baseType)
        {
            if (s_Types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
                foreach (Type t in types)
                    if ((t.FullName == name || t.Name == name) && baseType.IsAssignableFrom(t) && !t.IsAbstract && (found == null || t.FullName == name)) found = t;
            }
            if (found == null) throw new InvalidOperationException("Resources: no type named " + name);
            return s_Types[name] = found;
        }

        // Every property but "type" names a field (or else a settable property); values are set once the whole prefab exists.
        static void SetFields(object target, JsonElement json, GameObject root, List<Action> pending)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name == "type") continue;
                pending.Add(() => SetMember(target, p.Name, p.Value, root));
            }
        }

        static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, root));
                    return;
                }
            }
            throw new InvalidOperationException("Resources: " + target.GetType().Name + " has no field " + name);
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            switch (v.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    if (t.IsEnum) return Enum.ToObject(t, v.GetInt64());
                    if (t == typeof(LayerMask)) return (LayerMask)v.GetInt32();
                    if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                    return System.Convert.ChangeType(v.GetInt64(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.String:
                    return ConvertString(v.GetString(), t, root);
                case JsonValueKind.Array:
                    return ConvertArray(v, t, root);
                default:
                    object o = t.IsValueType ? Activator.CreateInstance(t) : Cloner.Default(t, 0);
                    foreach (JsonProperty p in v.EnumerateObject()) SetMember(o, p.Name, p.Value, root);
                    return o;
            }
        }

        static object ConvertString(string s, Type t, GameObject root)
        {
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (!typeof(Object).IsAssignableFrom(t)) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
            if (s.StartsWith("@"))
            {
                string path = s.Substring(1);
                GameObject go = path.Length == 0 ? root : root.transform.Find(path)?.gameObject;
                if (go == null) throw new InvalidOperationException("Resources: no object at " + s + " in " + root.name);
                return t == typeof(GameObject) || t == typeof(Object) ? go : (object)go.GetComponent(t);
            }
            int colon = s.IndexOf(':');
            string kind = colon < 0 ? "" : s.Substring(0, colon), arg = s.Substring(colon + 1);
            if (kind == "prefab" || kind == "asset") return Load(arg, t);
            if (kind == "sprite" || kind == "clip")
            {
                // Unity would load the real sprite or clip, but here the reference becomes a fresh
                // instance of the field's type with only its name set, holding no image or sound
                // data.
                var placeholder = (Object)Activator.CreateInstance(t, true);
                placeholder.name = arg;
                return placeholder;
            }
            throw new InvalidOperationException("Resources: can't read \"" + s + "\" as " + t.Name);
        }

        static object ConvertArray(JsonElement v, Type t, GameObject root)
        {
            float[] f = null;
            if (t.IsValueType)
            {
                f = new float[v.GetArrayLength()];
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) f[i++] = e.GetSingle();
            }
            if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0f);
            if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f);
            Type elementType = Cloner.ElementType(t);
            if (elementType == null) throw new InvalidOperationException("Resources: can't read an array as " + t.Name);
            var items = new List<object>();
            foreach (JsonElement e in v.EnumerateArray()) items.Add(Convert(e, elementType, root));
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            var list = (IList)Activator.CreateInstance(t);
            foreach (object item in items) list.Add(item);
            return list;
        }
    }
}
