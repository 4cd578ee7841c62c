// Stand-in for UnityEngine's physics as the game uses it: BoxCollider, triggers in the x-y plane and mouse picking (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World box in the x-y plane; false when the collider has no shape.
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
            float hx = size.x * Math.Abs(s.x) / 2f, hy = size.y * Math.Abs(s.y) / 2f;
            box = new Physics.Box { minX = cx - hx, maxX = cx + hx, minY = cy - hy, maxY = cy + hy, z = p.z + center.z * s.z };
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
        public static bool autoSyncTransforms { get; set; }

        internal struct Box
        {
            public float minX, maxX, minY, maxY, z;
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

        static bool Overlap(Box a, Box b) => a.minX < b.maxX && b.minX < a.maxX && a.minY < b.maxY && b.minY < a.maxY;

        internal static void ProcessTriggers()
        {
            List<KeyValuePair<Collider, Box>> live = LiveBoxes();
            var now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            var order = new List<long>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i].Key;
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

        internal static void ProcessMouse()
        {
            GameObject over = null;
            Camera cam = Camera.main;
            if (cam != null)
            {
                Vector3 mouse = Input.mousePosition;
                float camZ = cam.transform.position.z;
                Collider top = null;
                float topZ = 0f;
                foreach (KeyValuePair<Collider, Box> entry in LiveBoxes())
                {
                    Box b = entry.Value;
                    float depth = b.z - camZ;
                    if (depth <= 0f) continue;
                    Vector3 w = cam.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, depth));
                    if (w.x < b.minX || w.x > b.maxX || w.y < b.minY || w.y > b.maxY) continue;
                    if (top == null || b.z < topZ || (b.z == topZ && entry.Key.id > top.id))
                    {
                        top = entry.Key;
                        topZ = b.z;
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
