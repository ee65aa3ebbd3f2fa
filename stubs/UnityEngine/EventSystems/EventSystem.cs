// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the last enabled one is current; keeps the selected object; raycasts hit nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public class EventSystem : UIBehaviour {
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

        GameObject _selected;

        public static EventSystem current {
            get {
                s_Enabled.RemoveAll(e => e == null);
                // Unity answers the earliest enabled event system instead, unless current has been
                // set.
                return s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null;
            }
        }

        public GameObject currentSelectedGameObject => _selected;

        public void SetSelectedGameObject(GameObject selected) { _selected = selected; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }

        void OnEnable() {
            s_Enabled.Remove(this);
            s_Enabled.Add(this);
        }

        void OnDisable() { s_Enabled.Remove(this); }
    }
}
