// Stand-in for the Unity engine: Input, fed by the console (keys for one frame, held axes and buttons, touches).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly List<KeyCode> s_pressQueue = new List<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static Touch[] s_touches = new Touch[0];

        public static Vector3 acceleration { get; set; }
        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }

        public static Touch GetTouch(int index) { return s_touches[index]; }
        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        /// <summary>
        /// A name this stub cannot map gives KeyCode.None, and so false, while Unity throws an
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        /// <summary>
        /// An axis that was never set gives 0 here, and a held value comes back at once. Unity
        /// throws an ArgumentException for an axis not set up in its Input Manager, and GetButton
        /// does the same for an unknown button.
        /// </summary>
        public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }

        /// <summary>Console: the key goes down in the next frame and up in the one after.</summary>
        public static void PressKey(KeyCode key) { s_pressQueue.Add(key); }
        /// <summary>Console: holds an axis or button at a value (0 lets it go).</summary>
        public static void SetAxis(string name, float value) { if (value == 0f) s_axes.Remove(name); else s_axes[name] = value; }

        public static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            KeyCode k;
            if (name.Length == 1 && char.IsLetter(name[0]) && Enum.TryParse(name.ToUpperInvariant(), out k)) return k;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            switch (name.ToLowerInvariant())
            {
                case "escape": return KeyCode.Escape;
                case "space": return KeyCode.Space;
                case "return": case "enter": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }

        internal static void BeginFrame()
        {
            s_up.Clear();
            foreach (KeyCode k in s_down) { s_held.Remove(k); s_up.Add(k); }
            s_down.Clear();
            foreach (KeyCode k in s_pressQueue) { s_down.Add(k); s_held.Add(k); }
            s_pressQueue.Clear();
        }

        internal static void ResetState()
        {
            s_held.Clear(); s_down.Clear(); s_up.Clear(); s_pressQueue.Clear(); s_axes.Clear();
            s_touches = new Touch[0];
            acceleration = Vector3.zero;
        }
    }
}
