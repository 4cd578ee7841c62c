// Stand-in for UnityEngine.Input and KeyCode; the start sets keys, mouse buttons and the pointer (Unity is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304,
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> up = new HashSet<string>();
        static readonly bool[] mouseHeld = new bool[3];
        static readonly bool[] mouseDown = new bool[3];
        static readonly bool[] mouseUp = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static float mouseScrollWheel { get; set; }

        // Unity's key name for a KeyCode ("a", "escape", "left shift", "up" ...).
        static string NameOf(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.Escape: return "escape";
            }
            if (key >= KeyCode.A && key <= KeyCode.Z) return ((char)('a' + (key - KeyCode.A))).ToString();
            return key.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// An unknown key name just gives false here, whereas Unity throws an ArgumentException for
        /// a name it does not know.
        /// </summary>
        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyUp(string name) => up.Contains(name);
        public static bool GetKey(KeyCode key) => held.Contains(NameOf(key));
        public static bool GetKeyUp(KeyCode key) => up.Contains(NameOf(key));

        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && mouseDown[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && mouseUp[button];

        // the wheel's turn in this frame, set by the start
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? mouseScrollWheel : 0f;

        // ---- stub-only setters used by the start ----

        public static void Press(string key)
        {
            held.Add(key);
        }

        public static void Release(string key)
        {
            if (held.Remove(key)) up.Add(key);
        }

        public static void PressMouse(int button)
        {
            if (!mouseHeld[button]) mouseDown[button] = true;
            mouseHeld[button] = true;
        }

        public static void ReleaseMouse(int button)
        {
            if (mouseHeld[button]) mouseUp[button] = true;
            mouseHeld[button] = false;
        }

        // Clears the one-frame flags (end of every frame).
        internal static void EndFrame()
        {
            up.Clear();
            mouseScrollWheel = 0f;
            for (int i = 0; i < 3; i++) { mouseDown[i] = false; mouseUp[i] = false; }
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            for (int i = 0; i < 3; i++) mouseHeld[i] = false;
            mousePosition = Vector3.zero;
        }
    }
}
