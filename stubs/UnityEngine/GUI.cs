// Stand-in for UnityEngine.GUI (Unity engine): IMGUI draws nothing; buttons, toggles, text fields and sliders answer what Host clicked, typed and slid.
using System.Collections.Generic;

namespace UnityEngine {
    public static class GUI {
        public delegate void WindowFunction(int id);

        static string s_LastLabel, s_NextName = "", s_Focused = "";
        internal static readonly List<string> s_Drawn = new List<string>();

        public static Color color { get; set; } = Color.white;

        internal static void BeginFrame() {
            s_LastLabel = null;
            s_NextName = "";
            s_Drawn.Clear();
            Event.current = new Event { type = EventType.Repaint };
        }

        internal static void Reset() {
            BeginFrame();
            s_Focused = "";
            color = Color.white;
        }

        internal static void Label(string text) {
            s_Drawn.Add(text);
            s_LastLabel = text;
            s_NextName = "";
        }

        internal static bool Clicked(string text) {
            s_LastLabel = null;
            s_NextName = "";
            return Host.s_Clicks.Remove(text);
        }

        // A text field answers the text Host typed under the label drawn just before it, once, and takes focus.
        internal static string Field(string value) {
            string label = s_LastLabel, name = s_NextName;
            s_LastLabel = null;
            s_NextName = "";
            for (int i = 0; label != null && i < Host.s_Typed.Count; i++)
                if (Host.s_Typed[i].label == label) {
                    value = Host.s_Typed[i].text;
                    Host.s_Typed.RemoveAt(i);
                    s_Focused = name;
                    break;
                }
            return value;
        }

        // A slider or scrollbar takes the value Host slid to, within its range, once.
        internal static float Slider(float value, float min, float max) {
            Other();
            if (Host.s_Slide == null) return value;
            value = Mathf.Clamp(Host.s_Slide.Value, Mathf.Min(min, max), Mathf.Max(min, max));
            Host.s_Slide = null;
            return value;
        }

        internal static void Other() {
            s_LastLabel = null;
            s_NextName = "";
        }

        public static void SetNextControlName(string name) { s_NextName = name; }
        public static string GetNameOfFocusedControl() { return s_Focused; }
        public static bool Button(Rect position, string text) { return Clicked(text); }
        public static string TextArea(Rect position, string text) { return Field(text); }

        public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue) {
            return Slider(value, leftValue, rightValue - size);
        }
    }
}
