// Stand-in for UnityEngine.Transform and RectTransform: the object hierarchy and positions without rotation (Unity is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        Vector3 scale = Vector3.one;
        Quaternion storedRotation = Quaternion.identity;

        public Vector3 localPosition
        {
            get => local;
            set => local = value;
        }

        public Vector3 position
        {
            get => parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local);
            set => local = parentTransform == null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale);
        }

        public Vector3 localScale
        {
            get => scale;
            set => scale = value;
        }

        public Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        // Rotation is only stored; positions ignore it.
        public Quaternion rotation
        {
            get => storedRotation;
            set => storedRotation = value;
        }

        /// <summary>
        /// Always the world axes, whatever rotation holds; in Unity up and right turn with the
        /// transform's rotation.
        /// </summary>
        public Vector3 up => Vector3.up;
        public Vector3 right => Vector3.right;

        static Vector3 Divide(Vector3 v, Vector3 s) =>
            new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);

        // ---- hierarchy ----

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            for (Transform t = p; t != null; t = t.parentTransform)
                if (t == this)
                {
                    Debug.LogError("Can't make '" + name + "' a child of itself or of its own child.");
                    return;
                }
            bool was = go.activeInHierarchy;
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            Attach(p);
            if (worldPositionStays)
            {
                position = worldPos;
                scale = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            if (p != null && p.go.isPrefab && !go.isPrefab) Engine.MarkPrefab(go);
            Engine.HierarchyActivityChanged(go, was);
        }

        // Moves this transform under p without touching local values or sending messages.
        internal void Attach(Transform p)
        {
            Detach();
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = null;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in current.children)
                    if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        // ---- movement (no rotation, so Self and World are the same) ----

        public void Translate(Vector3 translation) => position = position + translation;
        public void Translate(Vector3 translation, Space relativeTo) => position = position + translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            var s = (Transform)source;
            local = s.local;
            scale = s.scale;
            storedRotation = s.storedRotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// Settable and simply stored here, starting at 100 by 100 around the pivot; Unity's rect
        /// is read-only and derived from anchors, size and pivot.
        /// </summary>
        public Rect rect { get; set; } = new Rect(-50f, -50f, 100f, 100f);

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            rect = ((RectTransform)source).rect;
        }
    }
}
