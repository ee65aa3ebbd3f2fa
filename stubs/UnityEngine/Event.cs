// Stand-in for UnityEngine.Event (Unity engine): the current IMGUI event; OnGUI runs once a frame as a Repaint.
namespace UnityEngine {
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }

    public class Event {
        /// <summary>
        /// Never null here, unlike Unity, where it is null outside OnGUI.
        /// </summary>
        public static Event current { get; set; } = new Event { type = EventType.Repaint };
        public EventType type { get; set; }
    }
}
