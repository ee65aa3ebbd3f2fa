// Stand-in for UnityEngine.FullScreenMode (Unity engine).
namespace UnityEngine {
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }
}
