// Stand-in for UnityEngine.Input: key, mouse, touch-count and scroll state that the host feeds
// (SetKey, SetMouseButton, mousePosition, touchCount, SetAxis); Down/Up edges are per frame. Touch is
// only declared by the scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Delete, Tab, Return, Escape, Space,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        RightShift, LeftShift, RightControl, LeftControl
    }

    public struct Touch { }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }

        static string KeyName(KeyCode key)
        {
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightControl: return "right ctrl";
                default: return key.ToString().ToLowerInvariant();
            }
        }

        /// <summary>Host: presses or releases a key, by KeyCode or by Unity's key name ("up", "left shift", "z").</summary>
        public static void SetKey(KeyCode key, bool down) { SetKey(KeyName(key), down); }
        public static void SetKey(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
        /// <summary>Host: presses or releases a mouse button.</summary>
        public static void SetMouseButton(int button, bool down) { if (down) buttons.Add(button); else buttons.Remove(button); }
        /// <summary>Host: sets an axis such as "Mouse ScrollWheel" until changed.</summary>
        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>
        /// An unknown key name just gives false here; Unity throws an ArgumentException for a key
        /// name it does not know.
        /// </summary>
        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
        public static bool GetKeyDown(KeyCode key) { string n = KeyName(key); return held.Contains(n) && !before.Contains(n); }
        public static bool anyKey { get { return held.Count > 0 || buttons.Count > 0; } }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }
        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button) && !buttonsBefore.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && buttonsBefore.Contains(button); }
        /// <summary>
        /// An axis never set gives 0 here; Unity throws an ArgumentException for an axis not set up
        /// in its input settings.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

        internal static void EndFrame()
        {
            before.Clear(); before.UnionWith(held);
            buttonsBefore.Clear(); buttonsBefore.UnionWith(buttons);
        }
        internal static void Reset()
        {
            held.Clear(); before.Clear(); buttons.Clear(); buttonsBefore.Clear(); axes.Clear();
            mousePosition = Vector3.zero; touchCount = 0;
        }
    }
}
