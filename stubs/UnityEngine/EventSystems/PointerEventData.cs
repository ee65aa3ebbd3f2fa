// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity UI): the data of a pointer event.
namespace UnityEngine.EventSystems {
    public class PointerEventData : BaseEventData {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
