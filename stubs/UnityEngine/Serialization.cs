// Stands in for the Unity engine: which fields are serialized, the never-null rule for them, and
// Instantiate's copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Instance fields declared by the type and its bases (up to, not including, stopAt).</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type, Type stopAt)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All)) yield return f;
        }

        /// <summary>Public or [SerializeField], not [NonSerialized], not readonly.</summary>
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>Rule: serialized List, array and [Serializable] class fields are never null.</summary>
        internal static void FillNulls(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType(), typeof(Object)).Where(IsSerialized))
            {
                if (f.GetValue(obj) != null) continue;
                object v = Empty(f.FieldType, depth + 1);
                if (v != null) f.SetValue(obj, v);
            }
        }

        /// <summary>The empty value the rule gives an array, List or [Serializable] class; null for other types.</summary>
        internal static object Empty(Type t, int depth = 0) =>
            t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
            : IsList(t) ? Activator.CreateInstance(t)
            : IsSerializableClass(t) ? Create(t, depth)
            : null;

        /// <summary>An object as a deserializer makes it: the parameterless constructor if there is one, else none.</summary>
        internal static object Create(Type t, int depth = 0)
        {
            object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            FillNulls(o, depth);
            return o;
        }
    }

    /// <summary>Instantiate: copies a hierarchy, its components and their serialized fields.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? pose)
        {
            var sourceRoot = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = Engine.Building(() => CopyObject(sourceRoot, map));
            copy.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            if (pose is (Vector3 p, Quaternion r)) { copy.transform.position = p; copy.transform.rotation = r; }
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays || pose != null);
            Engine.ActiveChanged(copy, true);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = src.tag, layer = src.layer };
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1)) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in src.transform)
                CopyObject(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engineType(FieldInfo f) => f.DeclaringType.Assembly == typeof(Object).Assembly;
            foreach (var f in Serialization.Fields(src.GetType(), typeof(Object)))
            {
                if (f.IsNotSerialized || f.IsInitOnly) continue;
                if (!engineType(f) && !Serialization.IsSerialized(f)) continue;
                if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) && engineType(f)) continue;
                f.SetValue(dst, Copy(f.GetValue(src), map, 0));
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) l.Add(Copy(item, map, depth + 1));
                    return l;
            }
            // Only classes are rebuilt here; a [Serializable] struct falls through to the plain
            // return as a boxed copy, so Object references inside it still point into the original
            // hierarchy, whereas Unity remaps such references to the copies.
            if (depth < 7 && Serialization.IsSerializableClass(v.GetType()))
            {
                var c = Serialization.Create(v.GetType());
                foreach (var f in Serialization.Fields(v.GetType(), typeof(object)).Where(Serialization.IsSerialized))
                    f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
                return c;
            }
            // Any other value, such as a Dictionary or an instance of a class without
            // [Serializable] in a public field, is handed on as the same reference, so original
            // and clone share it; Unity does not serialize such fields, and its clone keeps its
            // own initial value.
            return v;
        }
    }
}
