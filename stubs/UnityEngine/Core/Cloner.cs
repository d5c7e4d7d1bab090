// Stand-in for Unity's Object.Instantiate cloning (the engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies a GameObject tree in two passes. CloneTree first builds every clone
    /// object and component and records each original against its clone in a reference-keyed map.
    /// CopyComponent can then point references into the copied tree at their clones, while
    /// references outside the tree stay shared. The clone's pose is set afterwards. Unless its
    /// parent belongs to an asset, the clone is then registered, and it is activated if it is
    /// active in the hierarchy.
    /// </summary>
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (ReferenceEquals(original, null) || original.m_destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.CloneMemberwise();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject dst = CloneTree(src, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
                CopyComponent(p.Key, p.Value, map);
            dst.name = src.name + "(Clone)";

            Transform st = src.transform, dt = dst.transform;
            if (parent != null) dt.SetParentRaw(parent);
            if (hasPose)
            {
                dt.position = pos;
                dt.rotation = rot;
            }
            else if (parent == null || worldStays)
            {
                dt.position = st.position;
                dt.rotation = st.rotation;
            }

            if (parent != null && parent.gameObject.isAsset) return map[original];
            EngineLoop.RegisterTree(dst);
            if (dst.activeInHierarchy) EngineLoop.Activate(dst);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.m_activeSelf = src.m_activeSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.CopyLocal(src.transform);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.m_gameObject = dst;
                dst.m_components.Add(d);
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (Transform child in src.transform.m_children)
                CloneTree(child.m_gameObject, map, pairs).transform.SetParentRaw(dst.transform);
            return dst;
        }

        // Serialized fields of scripts (Unity's rules); every field of the engine's own components.
        static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).m_enabled = sb.m_enabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool all = t.Assembly == typeof(Object).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (all || IsSerialized(f))
                        f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType, true);
        }

        internal static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            return IsSerializableClass(t);
        }

        // A [Serializable] class or struct of the game or engine (not System's, not delegates).
        internal static bool IsSerializableClass(Type t)
        {
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition) return false;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            string ns = t.Namespace ?? "";
            return ns != "System" && !ns.StartsWith("System.");
        }

        internal static object CreateInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a [Serializable] class type stays null in the clone, whereas Unity's
            // serializer gives such a field a new default instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                    copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (t.IsValueType && (t.Assembly == typeof(Object).Assembly || !IsSerializableClass(t))) return v;
            // Past ten levels of nested [Serializable] classes, the clone shares the original's
            // object, whereas Unity's serializer stops at its depth limit and leaves the deeper
            // levels out.
            if (depth < 10 && IsSerializableClass(t))
            {
                object copy = CreateInstance(t);
                for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        if (IsSerialized(f))
                            f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }
}
