// Stand-in for UnityEngine.EventSystems.BaseEventData (Unity UI): event data tied to an EventSystem.
namespace UnityEngine.EventSystems {
    public class BaseEventData {
        protected EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }
}
