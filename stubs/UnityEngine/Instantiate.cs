// Stand-in for the Unity engine: cloning of objects and GameObject trees for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies serialized fields the way the engine does: in scripts the public and [SerializeField]
    /// ones (no delegates, no [NonSerialized], only types the engine can serialize); in the
    /// stand-ins every field but [NonSerialized] ones. References to objects inside the cloned tree
    /// point to their clones; [Serializable] plain classes, arrays and lists are copied deeply.
    /// </summary>
    internal static class Cloner
    {
        const int maxDepth = 10;
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> plans = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(Object original, (Vector3 position, Quaternion rotation)? pose)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }

            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.m_Name = source.m_Name + "(Clone)";
            root.m_Transform.m_LocalPosition = pose?.position ?? source.m_Transform.position;
            root.m_Transform.m_LocalRotation = pose?.rotation ?? source.m_Transform.rotation;
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map, 0);
            }
            Engine.Spawn(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.m_Name, source.m_Transform.GetType(), false);
            go.m_Active = source.m_Active;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            Transform from = source.m_Transform, to = go.m_Transform;
            map[from] = to;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (parent != null)
            {
                to.m_Parent = parent;
                parent.m_Children.Add(to);
            }
            for (int i = 1; i < source.components.Count; i++)
            {
                Component original = source.components[i];
                var copy = (Component)Activator.CreateInstance(original.GetType(), true);
                copy.m_GameObject = go;
                go.components.Add(copy);
                map[original] = copy;
                pairs.Add((original, copy));
            }
            foreach (Transform child in from.m_Children)
            {
                CloneTree(child.m_GameObject, to, map, pairs);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in Plan(from.GetType()))
            {
                field.SetValue(to, CloneValue(field.GetValue(from), map, depth));
            }
        }

        static FieldInfo[] Plan(Type type)
        {
            if (plans.TryGetValue(type, out FieldInfo[] plan))
            {
                return plan;
            }
            var fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (t.Assembly == stubs
                        || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, false))
                    {
                        fields.Add(f);
                    }
                }
            }
            return plans[type] = fields.ToArray();
        }

        /// <summary>Whether the engine serializes a script field of the type.</summary>
        static bool Serializable(Type t, bool element)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer)
            {
                return false;
            }
            if (!element && t.IsArray && t.GetArrayRank() == 1)
            {
                return Serializable(t.GetElementType(), true);
            }
            if (!element && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0], true);
            }
            return !IsSystemType(t) && IsMarkedSerializable(t);
        }

        static bool IsMarkedSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        static bool IsSystemType(Type t) => t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System");

        static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null field holding a [Serializable] plain class stays null in the copy,
                // whereas Unity's serializer fills such a field with a new instance of the class.
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object clone) ? clone : o;
                case string _:
                case ValueType _:
                case Delegate _:
                    return value;
                case Array array:
                    {
                        var copy = (Array)array.Clone();
                        Type element = array.GetType().GetElementType();
                        if (!element.IsValueType && element != typeof(string))
                        {
                            for (int i = 0; i < copy.Length; i++)
                            {
                                copy.SetValue(CloneValue(array.GetValue(i), map, depth), i);
                            }
                        }
                        return copy;
                    }
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType(), list.Count);
                        foreach (object item in list)
                        {
                            copy.Add(CloneValue(item, map, depth));
                        }
                        return copy;
                    }
                case IDictionary dictionary:
                    {
                        var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                        foreach (DictionaryEntry entry in dictionary)
                        {
                            copy[entry.Key] = CloneValue(entry.Value, map, depth);
                        }
                        return copy;
                    }
            }
            Type type = value.GetType();
            if (!IsMarkedSerializable(type) || IsSystemType(type))
            {
                return value;
            }
            if (depth >= maxDepth)
            {
                return null;
            }
            object deep = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, deep, map, depth + 1);
            return deep;
        }
    }
}
