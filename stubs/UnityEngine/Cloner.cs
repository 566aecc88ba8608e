// Stand-in for the Unity engine: what Instantiate does. Copies the hierarchy and each component's
// serialized fields (public and [SerializeField] in the game's scripts; the stand-in's own components
// keep all their state but the engine's bookkeeping, marked [NonSerialized]). References to objects
// inside the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (sourceRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Engine.s_Suspended++;
            GameObject root;
            try
            {
                root = CopyTree(sourceRoot.transform, map);
                foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                }
                root.name = sourceRoot.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldPositionStays || position.HasValue);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally
            {
                Engine.s_Suspended--;
            }
            Engine.WakeClone(root);
            return original is Component ? map[original] : root;
        }

        static GameObject CopyTree(Transform source, Dictionary<Object, Object> map)
        {
            GameObject src = source.gameObject;
            var go = source is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[source] = go.transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Children)
            {
                GameObject childCopy = CopyTree(child, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !EngineType(t) || f.IsLiteral) continue;
                    if (!EngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.IsInitOnly)
                    {
                        f.SetValue(target, f.GetValue(source));    // the stand-in's own readonly state
                        continue;
                    }
                    if (!EngineType(t) && !Serializable(f.FieldType)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, EngineType(t)));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested containers pass this test, so an array of arrays, a List of Lists or a List
            // of arrays is copied here; Unity's serializer leaves such fields out, so in Unity the
            // copy keeps its own initial value there.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return EngineType(t) || t.IsSerializable;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool engineOwned)
        {
            switch (value)
            {
                // A null in a game script's field stays null in the copy; Unity's serializer
                // instead gives a null field of a [Serializable] class type a new instance, and a
                // null array or List field an empty one.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    {
                        var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, engineOwned), i);
                        return copy;
                    }
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list) copy.Add(CopyValue(item, map, engineOwned));
                        return copy;
                    }
            }
            Type t = value.GetType();
            if (t.IsValueType || typeof(Delegate).IsAssignableFrom(t)) return value;
            if (engineOwned && EngineType(t) && !t.IsSerializable) return value;
            if (!t.IsSerializable) return engineOwned ? value : null;
            var instance = Activator.CreateInstance(t, true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
