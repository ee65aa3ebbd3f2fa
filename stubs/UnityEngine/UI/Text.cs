// Stand-in for UnityEngine.UI.Text (Unity UI): keeps its text and layout settings.
namespace UnityEngine.UI {
    public class Text : Graphic {
        public string text = "";
        public TextAnchor alignment;
        public HorizontalWrapMode horizontalOverflow;
    }
}
