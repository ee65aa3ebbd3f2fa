// Stand-in for UnityEngine.GUILayoutOption (Unity engine): a layout hint, ignored here.
namespace UnityEngine {
    public sealed class GUILayoutOption {
        internal GUILayoutOption() { }
    }
}
