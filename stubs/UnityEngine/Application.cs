// Stand-in for UnityEngine.Application (Unity engine): URL opening and quitting are logged.
namespace UnityEngine {
    public static class Application {
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
        public static bool CanStreamedLevelBeLoaded(string levelName) { return Host.s_Builders.ContainsKey(levelName); }
    }
}
