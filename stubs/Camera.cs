// Stand-in for UnityEngine.Camera (a perspective camera looking along +z) and Screen (Unity is not available here).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The camera on the object tagged "MainCamera", else the first active camera.
        public static Camera main
        {
            // When no camera is tagged MainCamera, this falls back to the first active camera,
            // unlike Unity, which returns null.
            get
            {
                Camera first = null;
                foreach (Camera c in Engine.cameras)
                {
                    if (c.destroyed || c.go.isPrefab || !c.isActiveAndEnabled) continue;
                    if (c.go.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float HalfHeightAt(float distance) => distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        /// <summary>
        /// Always treats the camera as a perspective camera facing +z and ignores its rotation,
        /// unlike Unity.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float d = position.z;
            float halfH = HalfHeightAt(d);
            float halfScreen = Screen.height / 2f;
            return new Vector3(
                p.x + (position.x - Screen.width / 2f) / halfScreen * halfH,
                p.y + (position.y - Screen.height / 2f) / halfScreen * halfH,
                p.z + d);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float d = position.z - p.z;
            float halfH = HalfHeightAt(d);
            float halfScreen = Screen.height / 2f;
            if (halfH == 0f) return new Vector3(Screen.width / 2f, Screen.height / 2f, d);
            return new Vector3(
                Screen.width / 2f + (position.x - p.x) / halfH * halfScreen,
                Screen.height / 2f + (position.y - p.y) / halfH * halfScreen,
                d);
        }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            fieldOfView = ((Camera)source).fieldOfView;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
