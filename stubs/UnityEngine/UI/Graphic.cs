// Stand-in for UnityEngine.UI.Graphic (Unity UI): a UI element's color; draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public abstract class Graphic : UIBehaviour {
        public Color color = Color.white;
    }
}
