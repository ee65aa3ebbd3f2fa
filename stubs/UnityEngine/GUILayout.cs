// Stand-in for UnityEngine.GUILayout (Unity engine): layout does nothing; controls answer through GUI.
namespace UnityEngine {
    public static class GUILayout {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The scroll position comes back unchanged because nothing scrolls here, whereas Unity
        /// returns it moved by the user's scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field(text); }

        // A click on its text flips it; drawn as its box and text.
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) {
            if (GUI.Clicked(text)) value = !value;
            GUI.s_Drawn.Add((value ? "[x] " : "[ ] ") + text);
            return value;
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) {
            return GUI.Slider(value, leftValue, rightValue);
        }

        /// <summary>
        /// The rectangle comes back as given, whereas Unity's returns it resized to fit the
        /// window's layout.
        /// </summary>
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) {
            GUI.s_Drawn.Add(text);
            func(id);
            return screenRect;
        }
    }
}
