// Stand-in for UnityEngine.CanvasGroup (Unity engine): keeps alpha and interaction flags.
namespace UnityEngine {
    public class CanvasGroup : Behaviour {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
