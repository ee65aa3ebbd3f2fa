// Stand-in for UnityEngine.UI.CanvasScaler (Unity UI): keeps its scaling settings.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class CanvasScaler : UIBehaviour {
        public float matchWidthOrHeight;
        public float dynamicPixelsPerUnit = 1;
    }
}
