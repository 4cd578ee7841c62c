// Stand-in for UnityEngine's physics as the game uses it: BoxCollider, triggers in the x-y plane and mouse picking (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World box; false when the collider has no shape.
        internal virtual bool GetBox(out Physics.Box box)
        {
            box = default;
            return false;
        }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            var s = (Collider)source;
            enabled = s.enabled;
            isTrigger = s.isTrigger;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetBox(out Physics.Box box)
        {
            Transform t = transform;
            Vector3 p = t.position;
            Vector3 s = t.lossyScale;
            float cx = p.x + center.x * s.x, cy = p.y + center.y * s.y;
            float cz = p.z + center.z * s.z;
            // The box stays lined up with the world axes and ignores the transform's rotation,
            // unlike Unity, where a BoxCollider turns with its transform.
            float hx = size.x * Math.Abs(s.x) / 2f, hy = size.y * Math.Abs(s.y) / 2f, hz = size.z * Math.Abs(s.z) / 2f;
            box = new Physics.Box { minX = cx - hx, maxX = cx + hx, minY = cy - hy, maxY = cy + hy, minZ = cz - hz, maxZ = cz + hz };
            return true;
        }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            var s = (BoxCollider)source;
            center = s.center;
            size = s.size;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Only stored here: boxes are always computed from the current transforms, whereas in
        /// Unity this setting decides whether transform changes are synced to physics before each
        /// query.
        /// </summary>
        public static bool autoSyncTransforms { get; set; }

        internal struct Box
        {
            public float minX, maxX, minY, maxY, minZ, maxZ;
        }

        // Trigger pairs overlapping last frame, keyed by the two collider ids (smaller first).
        static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        static GameObject hovered;
        static GameObject pressed;

        internal static void Clear()
        {
            touching.Clear();
            hovered = null;
            pressed = null;
            autoSyncTransforms = false;
        }

        static bool Usable(Collider c) => !c.destroyed && c.enabled && !c.go.isPrefab && c.go.activeInHierarchy;

        static List<KeyValuePair<Collider, Box>> LiveBoxes()
        {
            var live = new List<KeyValuePair<Collider, Box>>();
            foreach (Collider c in Engine.colliders)
                if (Usable(c) && c.GetBox(out Box b)) live.Add(new KeyValuePair<Collider, Box>(c, b));
            return live;
        }

        /// <summary>
        /// Only x and y are compared, so boxes far apart in z still count as overlapping; Unity's
        /// 3D physics also needs the z ranges to meet.
        /// </summary>
        static bool Overlap(Box a, Box b) => a.minX < b.maxX && b.minX < a.maxX && a.minY < b.maxY && b.minY < a.maxY;

        internal static void ProcessTriggers()
        {
            List<KeyValuePair<Collider, Box>> live = LiveBoxes();
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            var order = new List<long>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i].Key;
                // Any usable trigger overlapping any other usable collider on a different
                // GameObject makes a pair; unlike Unity, no Rigidbody is needed on either side.
                if (!a.isTrigger) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    if (j == i) continue;
                    Collider b = live[j].Key;
                    if (b.isTrigger && j < i) continue; // trigger-trigger pairs are seen once
                    if (ReferenceEquals(a.go, b.go) || !Overlap(live[i].Value, live[j].Value)) continue;
                    Collider first = a.id < b.id ? a : b, second = a.id < b.id ? b : a;
                    long key = ((long)first.id << 32) | (uint)second.id;
                    if (now.ContainsKey(key)) continue;
                    now[key] = new KeyValuePair<Collider, Collider>(first, second);
                    order.Add(key);
                }
            }

            Dictionary<long, KeyValuePair<Collider, Collider>> before = touching;
            touching = now;
            foreach (long key in order)
            {
                KeyValuePair<Collider, Collider> pair = now[key];
                string message = before.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter";
                Messages.SendToObject(pair.Key.go, message, pair.Value);
                Messages.SendToObject(pair.Value.go, message, pair.Key);
            }
            // As in Unity, a pair that ended because one side was destroyed or switched off gets no exit.
            foreach (var entry in before)
            {
                if (now.ContainsKey(entry.Key)) continue;
                Collider a = entry.Value.Key, b = entry.Value.Value;
                if (!Usable(a) || !Usable(b)) continue;
                Messages.SendToObject(a.go, "OnTriggerExit", b);
                Messages.SendToObject(b.go, "OnTriggerExit", a);
            }
        }

        // narrows [enter, exit] to the depths where origin + d * dir lies within [min, max]; false when nothing is left
        static bool Slab(ref float enter, ref float exit, float min, float max, float origin, float dir)
        {
            if (dir == 0f) return origin >= min && origin <= max && enter <= exit;
            float a = (min - origin) / dir, b = (max - origin) / dir;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }

        internal static void ProcessMouse()
        {
            GameObject over = null;
            Camera cam = Camera.main;
            if (cam != null)
            {
                // the pointer's ray, one unit of depth a step: from the camera at o, o + d * dir at depth d
                Vector3 mouse = Input.mousePosition;
                Vector3 o = cam.transform.position;
                Vector3 dir = cam.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, 1f)) - o;
                Collider top = null;
                float topDepth = 0f;
                foreach (KeyValuePair<Collider, Box> entry in LiveBoxes())
                {
                    Box b = entry.Value;
                    float enter = b.minZ - o.z, exit = b.maxZ - o.z;
                    if (!Slab(ref enter, ref exit, b.minX, b.maxX, o.x, dir.x) || !Slab(ref enter, ref exit, b.minY, b.maxY, o.y, dir.y) || exit <= 0f) continue;
                    if (top == null || enter < topDepth || (enter == topDepth && entry.Key.id > top.id))
                    {
                        top = entry.Key;
                        topDepth = enter;
                    }
                }
                over = top?.go;
            }

            if (!ReferenceEquals(over, hovered))
            {
                if (hovered != null && !hovered.destroyed && hovered.activeInHierarchy)
                    Messages.SendToObject(hovered, "OnMouseExit");
                hovered = over;
                if (over != null) Messages.SendToObject(over, "OnMouseEnter");
            }
            if (hovered != null && !hovered.destroyed && hovered.activeInHierarchy)
                Messages.SendToObject(hovered, "OnMouseOver");

            if (Input.GetMouseButtonDown(0) && hovered != null && !hovered.destroyed)
            {
                pressed = hovered;
                Messages.SendToObject(pressed, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && pressed != null)
            {
                GameObject target = pressed;
                pressed = null;
                if (!target.destroyed && target.activeInHierarchy) Messages.SendToObject(target, "OnMouseUp");
            }
        }
    }
}
