// Stand-in for UnityEngine.UI.Selectable (Unity UI): interactable flag, explicit navigation, Select through the current EventSystem.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    /// <summary>
    /// Left and right lookups return targets only in Explicit mode, unlike Unity's automatic
    /// search.
    /// </summary>
    public class Selectable : UIBehaviour {
        public bool interactable = true;
        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };

        public Selectable FindSelectableOnLeft() { return Explicit(navigation.selectOnLeft); }
        public Selectable FindSelectableOnRight() { return Explicit(navigation.selectOnRight); }

        Selectable Explicit(Selectable target) { return navigation.mode == Navigation.Mode.Explicit ? target : null; }

        public virtual void Select() {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
