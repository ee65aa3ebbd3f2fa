// Stand-in for UnityEngine.UI.Button (Unity UI): a Selectable with an onClick event.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Button : Selectable {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }
}
