// Stand-in for UnityEngine.Canvas (Unity engine): keeps its placement settings, draws nothing.
namespace UnityEngine {
    public class Canvas : Behaviour {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100;
    }
}
