// Plain stand-in for the engine (UnityEngine): the serializer's field rules, used by Instantiate and the Resources loader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies objects through their serialized fields only, as Unity's Instantiate does. Private
    /// fields without SerializeField, and NonSerialized fields, come out at their defaults. A null
    /// string, collection or serializable object in a serialized field becomes an empty string, an
    /// empty collection or a new object, and nesting stops at ten levels. References that point
    /// into the copied hierarchy are remapped to their copies. Clone first builds the GameObject
    /// tree, then fills in component fields. When the parent is absent or live, it then registers
    /// the copies and syncs their active state.
    /// </summary>
    internal static class Cloner
    {
        const int MaxDepth = 10;
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        // Public and [SerializeField] fields of serializable types, base classes included.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_Fields[type] = list;
        }

        internal static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = ElementType(t);
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(e) == null && IsSerializable(e);
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object New(Type t) => t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // The value the serializer leaves in place of null: "" for strings, empty arrays and lists, new serializable objects.
        internal static object Default(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (ElementType(t) != null) return Activator.CreateInstance(t);
            if (typeof(Object).IsAssignableFrom(t) || t.IsValueType || depth >= MaxDepth) return null;
            object o = New(t);
            FillNulls(o, depth + 1);
            return o;
        }

        internal static void FillNulls(object target, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                if (!f.FieldType.IsValueType && f.GetValue(target) == null) f.SetValue(target, Default(f.FieldType, depth));
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
        }

        static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return o != null && map.TryGetValue(o, out Object c) ? c : o;
            if (v == null) return Default(type, depth);
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string) return v;
            Type e = ElementType(vt);
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(e, arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), e, map, depth + 1), i);
                return na;
            }
            if (e != null)
            {
                var nl = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v) nl.Add(Copy(item, e, map, depth + 1));
                return nl;
            }
            if (vt.Namespace == "UnityEngine" && vt.IsValueType) return v;
            if (depth >= MaxDepth) return null;
            object copy = New(vt);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject root = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> p in map) if (p.Key is Component) CopyFields(p.Key, p.Value, map, 0);
            root.name = src.name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            if (parent == null || parent.gameObject.m_Live)
            {
                foreach (GameObject g in EngineLoop.Subtree(root))
                {
                    EngineLoop.Register(g);
                    foreach (Component c in g.m_Components) if (c is MonoBehaviour mb) EngineLoop.Register(mb);
                }
                EngineLoop.SyncHierarchy(root);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false, src.transform.GetType());
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                var cc = (Component)New(c.GetType());
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                Transform ct = CloneTree(child.gameObject, map).transform;
                ct.m_Parent = go.transform;
                go.transform.m_Children.Add(ct);
            }
            return go;
        }
    }
}
