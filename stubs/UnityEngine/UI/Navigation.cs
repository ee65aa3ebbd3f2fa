// Stand-in for UnityEngine.UI.Navigation (Unity UI): where a Selectable's navigation leads.
namespace UnityEngine.UI {
    public struct Navigation {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }
}
