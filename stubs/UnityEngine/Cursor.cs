// Stand-in for UnityEngine.Cursor (Unity engine): keeps the lock state and visibility.
namespace UnityEngine {
    public static class Cursor {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
