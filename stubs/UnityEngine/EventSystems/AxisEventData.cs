// Stand-in for UnityEngine.EventSystems.AxisEventData (Unity UI): the data of a move event.
namespace UnityEngine.EventSystems {
    public class AxisEventData : BaseEventData {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
