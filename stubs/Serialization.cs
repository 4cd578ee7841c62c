// Stand-in for Unity's serialization rules (which fields Instantiate and JsonUtility copy) (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializationRules
    {
        static readonly Assembly stubAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // An array or List<T> of the given type holding the items.
        internal static object Collection(Type type, Type element, List<object> items)
        {
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                return array;
            }
            var list = (IList)Activator.CreateInstance(type);
            foreach (object item in items) list.Add(item);
            return list;
        }

        // Public and [SerializeField] instance fields of serializable types, base class first.
        // Fields of the stand-in's own Object classes are left out (their state is copied by Component.CopyFrom).
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            var result = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (Type t in chain)
            {
                if (t.Assembly == stubAssembly && typeof(Object).IsAssignableFrom(t)) continue;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    result.Add(f);
                }
            }
            FieldInfo[] fields = result.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static bool IsLeaf(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

        internal static bool IsObjectReference(Type t) => typeof(Object).IsAssignableFrom(t);

        internal static bool IsEvent(Type t) => typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract;

        internal static bool IsSerializableClass(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsArray || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t) || IsObjectReference(t)) return false;
            if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
            string asm = t.Assembly.GetName().Name ?? "";
            return t.Assembly != typeof(object).Assembly && !asm.StartsWith("System") && !asm.StartsWith("Microsoft") && !asm.StartsWith("netstandard");
        }

        // Element type of a one-dimensional array or List<T>, else null.
        internal static Type CollectionElement(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsElement(Type t) => IsLeaf(t) || IsObjectReference(t) || IsSerializableClass(t);

        internal static bool IsSerializable(Type t)
        {
            if (IsElement(t) || IsEvent(t)) return true;
            Type element = CollectionElement(t);
            return element != null && IsElement(element);
        }

        // A new instance: parameterless constructor if there is one, otherwise uninitialized.
        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, null, null);
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
