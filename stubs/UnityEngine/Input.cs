// Stand-in for UnityEngine.Input (Unity engine): keys, mouse buttons and mouse axes as set by Host for each frame.
using System.Collections.Generic;

namespace UnityEngine {
    public static class Input {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Before = new HashSet<KeyCode>();
        internal static Vector2 s_MouseDelta;

        internal static void SetKey(KeyCode key, bool held) {
            if (held) s_Held.Add(key); else s_Held.Remove(key);
        }

        internal static void EndFrame() {
            s_Before.Clear();
            s_Before.UnionWith(s_Held);
            s_MouseDelta = Vector2.zero;
        }

        internal static void Reset() {
            s_Held.Clear();
            s_Before.Clear();
            s_MouseDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Before.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return Host.mousePosition; } }

        /// <summary>
        /// Any axis other than "Mouse X" and "Mouse Y" reads 0 here, including Horizontal and
        /// Vertical, and the mouse axes give the raw frame delta. Unity instead reads its
        /// configured input axes.
        /// </summary>
        public static float GetAxis(string axisName) {
            return axisName == "Mouse X" ? s_MouseDelta.x : axisName == "Mouse Y" ? s_MouseDelta.y : 0f;
        }
    }
}
