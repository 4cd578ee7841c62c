// Stand-in for Unity's Instantiate: copies a GameObject hierarchy (or a ScriptableObject) the way Unity's serializer would (Unity is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        readonly List<KeyValuePair<Component, Component>> componentPairs = new List<KeyValuePair<Component, Component>>();

        // The copy of an object inside the cloned hierarchy, or the object itself when it lies outside.
        internal T Map<T>(T o) where T : Object
        {
            if ((object)o == null) return null;
            return map.TryGetValue(o, out Object m) ? (T)m : o;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var cloner = new Cloner();
            switch (original)
            {
                case GameObject g:
                    return cloner.CloneHierarchy(g, parent, worldPositionStays, position, rotation);
                case Component c:
                    cloner.CloneHierarchy(c.gameObject, parent, worldPositionStays, position, rotation);
                    return cloner.Map(c);
                default:
                    var copy = (Object)SerializationRules.New(original.GetType());
                    copy.name = original.name + "(Clone)";
                    copy.CopyAssetFrom(original);
                    cloner.CopyFields(original, copy);
                    if (copy is ScriptableObject) Messages.Send(copy, "Awake");
                    return copy;
            }
        }

        GameObject CloneHierarchy(GameObject root, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject copy = CreateTree(root);
            copy.name = root.name + "(Clone)";
            foreach (var pair in componentPairs)
            {
                pair.Value.CopyFrom(pair.Key, this);
                CopyFields(pair.Key, pair.Value);
            }

            Transform t = copy.transform;
            Transform source = root.transform;
            if (position.HasValue)
            {
                t.Attach(parent);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent != null)
            {
                t.Attach(parent);
                if (worldPositionStays)
                {
                    t.position = source.position;
                    Vector3 ls = source.lossyScale, ps = parent.lossyScale;
                    t.localScale = new Vector3(ps.x == 0 ? 0 : ls.x / ps.x, ps.y == 0 ? 0 : ls.y / ps.y, ps.z == 0 ? 0 : ls.z / ps.z);
                }
            }
            else
            {
                t.localPosition = source.position;
            }

            if (parent != null && parent.gameObject.isPrefab) Engine.MarkPrefab(copy);
            Engine.ActivateTree(copy);
            return copy;
        }

        // Creates the objects and components of the copy (no state yet, no messages).
        GameObject CreateTree(GameObject original)
        {
            var g = new GameObject(original.name);
            g.tag = original.tag;
            g.SetActiveSilently(original.activeSelf);
            map[original] = g;
            foreach (Component c in original.components)
            {
                Component copy = c is Transform ? g.transform : Engine.CreateComponent(c.GetType(), g);
                map[c] = copy;
                componentPairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = CreateTree(child.gameObject);
                childCopy.transform.Attach(g.transform);
            }
            return g;
        }

        // Copies the serialized fields of the game's own classes.
        internal void CopyFields(object source, object target)
        {
            foreach (FieldInfo f in SerializationRules.Fields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, 0));
        }

        object CopyValue(object value, Type type, int depth)
        {
            if (SerializationRules.IsLeaf(type))
                return value ?? (type == typeof(string) ? "" : null);
            if (SerializationRules.IsObjectReference(type))
                return Map(value as Object);
            if (SerializationRules.IsEvent(type))
                return Activator.CreateInstance(type);

            Type element = SerializationRules.CollectionElement(type);
            if (element != null)
            {
                var items = new List<object>();
                if (value != null)
                    foreach (object item in (IEnumerable)value) items.Add(CopyValue(item, element, depth + 1));
                return SerializationRules.Collection(type, element, items);
            }

            if (SerializationRules.IsSerializableClass(type))
            {
                if (depth > 10) return null;
                object copy = SerializationRules.New(type);
                if (value == null) return copy;
                foreach (FieldInfo f in SerializationRules.Fields(type))
                    f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
