// Stand-in for Unity's Instantiate: clones a GameObject tree with its components, copying field values and
// pointing references to objects inside the cloned tree at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly s_StandIn = typeof(Object).Assembly;
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var pairs = new List<(Component, Component)>();
            GameObject clone = CloneTree(src, map, pairs, true);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);

            Transform t = clone.m_Transform;
            if (position.HasValue)
            {
                if (parent is not null) t.SetParent(parent, false);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent is not null)
            {
                if (worldSpace)
                {
                    t.m_LocalPosition = src.m_Transform.position;
                    t.m_LocalRotation = src.m_Transform.rotation;
                }
                t.SetParent(parent, worldSpace);
            }
            else
            {
                t.m_LocalPosition = src.m_Transform.position;
                t.m_LocalRotation = src.m_Transform.rotation;
            }
            clone.SetActive(src.m_ActiveSelf);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs, bool isRoot)
        {
            var go = new GameObject(isRoot ? src.name + "(Clone)" : src.name, false, !isRoot && src.m_ActiveSelf);
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            Transform st = src.m_Transform, dt = go.m_Transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform sr && dt is RectTransform dr)
            {
                dr.sizeDelta = sr.sizeDelta;
                dr.anchorMin = sr.anchorMin;
                dr.anchorMax = sr.anchorMax;
                dr.pivot = sr.pivot;
            }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component.s_Constructing = go;
                Component copy;
                try { copy = (Component)Activator.CreateInstance(c.GetType(), true); }
                finally { Component.s_Constructing = null; }
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                EngineLoop.s_Components.Add(copy);
                if (c is Behaviour sb) ((Behaviour)copy).m_Enabled = sb.m_Enabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in st.m_Children.ToArray())
            {
                if (child.m_GameObject.m_Destroyed) continue;
                var cc = CloneTree(child.m_GameObject, map, pairs, false);
                cc.m_Transform.m_Parent = dt;
                dt.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        // Fields declared by the stand-in are all copied; fields declared by project code only when Unity would
        // serialize them (the others keep the values the clone's constructor gave them).
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t is not null && !IsCoreBase(t); t = t.BaseType)
            {
                bool standIn = t.Assembly == s_StandIn;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (!standIn && !SceneFiller.IsSerialized(f)) continue;
                    if (f.IsInitOnly && from is Object) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map, 0));
                }
            }
        }

        private static bool IsCoreBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
            t == typeof(MonoBehaviour) || t == typeof(Transform);

        private static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v is null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type type = v.GetType();
            // Structs are returned as whole values, so an object reference held inside a struct
            // field keeps pointing at the original's object. Unity remaps such references inside
            // serializable structs, as it does for other serialized fields.
            if (type.IsValueType || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (map.TryGetValue(v, out var seen)) return seen;
            if (depth > 8) return v;
            if (v is Array arr)
            {
                var copy = (Array)arr.Clone();
                map[v] = copy;
                if (!type.GetElementType().IsValueType)
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (var item in (IList)v) list.Add(CloneValue(item, map, depth + 1));
                return list;
            }
            if (v is IDictionary dict && type.GetConstructor(Type.EmptyTypes) is not null)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[v] = copy;
                foreach (DictionaryEntry e in dict) copy[e.Key] = CloneValue(e.Value, map, depth + 1);
                return copy;
            }
            bool standIn = type.Assembly == s_StandIn;
            if (!standIn && !SceneFiller.IsMarkedSerializable(type)) return v;
            if (!standIn && type.Assembly == typeof(object).Assembly) return v;
            object clone = RuntimeHelpers.GetUninitializedObject(type);
            map[v] = clone;
            for (Type t = type; t is not null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsStatic && !f.IsLiteral) f.SetValue(clone, CloneValue(f.GetValue(v), map, depth + 1));
            return clone;
        }
    }
}
