// Stand-in for UnityEngine.QualitySettings (Unity engine): keeps its values.
namespace UnityEngine {
    public static class QualitySettings {
        public static float shadowDistance { get; set; } = 150f;
        public static int vSyncCount { get; set; } = 1;
        public static int qualityLevel { get; private set; }
        public static void SetQualityLevel(int index) { qualityLevel = index; }
    }
}
