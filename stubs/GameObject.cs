// Stand-in for UnityEngine.GameObject: components, activation, tags and Find (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        readonly Transform ownTransform;
        bool active = true;

        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, whereas Unity's new GameObject(name) gets a
            // plain Transform.
            ownTransform = new RectTransform();
            ownTransform.go = this;
            components.Add(ownTransform);
            Engine.RegisterObject(this);
        }

        public Transform transform => ownTransform;
        public GameObject gameObject => this;

        // ---- activation ----

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parentTransform)
                    if (!t.go.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.HierarchyActivityChanged(this, was);
        }

        // Sets activeSelf without waking anything (used while building a copy).
        internal void SetActiveSilently(bool value) => active = value;


        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return ownTransform;
            Component c = Engine.CreateComponent(componentType, this);
            if (Engine.ShouldWake(this)) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in components)
                if (c is T t) result.Add(t);
            return result.ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>() => activeInHierarchy ? FindInChildren<T>(this) : default;

        static T FindInChildren<T>(GameObject g)
        {
            T own = g.GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in g.ownTransform.children)
            {
                if (!child.go.active) continue;
                T found = FindInChildren<T>(child.go);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            if (includeInactive || activeInHierarchy) CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        static void CollectInChildren<T>(GameObject g, bool includeInactive, List<T> result)
        {
            foreach (Component c in g.components)
                if (c is T t) result.Add(t);
            foreach (Transform child in g.ownTransform.children)
                if (includeInactive || child.go.active) CollectInChildren(child.go, includeInactive, result);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parentTransform)
            {
                if (!t.go.activeInHierarchy) continue;
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // ---- Find: by name among active scene objects ----

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.sceneObjects)
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            ownTransform.Detach();
            MarkDestroyed(this);
        }

        /// <summary>
        /// Objects are only flagged and their coroutines stopped; no OnDestroy is sent, whereas
        /// Unity sends OnDestroy to destroyed behaviours that had been active.
        /// </summary>
        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (Transform child in g.ownTransform.children)
                MarkDestroyed(child.go);
        }
    }
}
