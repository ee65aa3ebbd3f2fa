// Stand-in for UnityEngine.GUIStyle (Unity engine): keeps its values.
namespace UnityEngine {
    public class GUIStyle {
        public int fontSize { get; set; }
        public bool wordWrap { get; set; }
    }
}
