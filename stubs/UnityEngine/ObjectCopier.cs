// Stand-in for the Unity engine (Instantiate field copy): copies the fields Unity would serialize
// from a component to its clone, pointing references inside the cloned tree at the copies.
// Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ObjectCopier
    {
        private const int MaxDepth = 10;
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                            BindingFlags.DeclaredOnly;

        /// <summary>
        /// Copies the fields of from into to. Fields of the engine's own components are all copied
        /// except [NonSerialized] ones; fields of game scripts are copied when Unity serializes them
        /// (public or [SerializeField], not readonly, of a serializable type). Fields not copied keep
        /// the values the clone's constructor gave them.
        /// </summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            CopyObjectFields(from, to, from.GetType(), map, 0);
        }

        private static void CopyObjectFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engineType && !IsSerializedField(f)) continue;
                    if (engineType && f.IsInitOnly) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth, engineType));
                }
            }
        }

        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsInitOnly) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType, true);
        }

        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1)
            {
                return IsSerializableType(t.GetElementType(), false);
            }
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !typeof(IDictionary).IsAssignableFrom(t);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool engineType)
        {
            if (value == null) return null;
            var unityObject = value as Object;
            if ((object)unityObject != null)
            {
                Object copy;
                return map.TryGetValue(unityObject, out copy) ? copy : value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is UnityEventBase) return Activator.CreateInstance(t, true);
            if (t.IsValueType) return value;

            var array = value as Array;
            if (array != null && t.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth, engineType), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)value;
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth, engineType));
                return copy;
            }

            // Other engine-held references (meshes' lists, dictionaries...) are shared as they are.
            if (engineType) return value;
            if (depth >= MaxDepth) return null;
            object instance = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyObjectFields(value, instance, t, map, depth + 1);
            return instance;
        }
    }
}
