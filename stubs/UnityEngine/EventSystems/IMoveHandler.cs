// Stand-in for UnityEngine.EventSystems.IMoveHandler and IEventSystemHandler (Unity UI): receivers of move events.
namespace UnityEngine.EventSystems {
    public interface IEventSystemHandler { }

    public interface IMoveHandler : IEventSystemHandler {
        void OnMove(AxisEventData eventData);
    }
}
