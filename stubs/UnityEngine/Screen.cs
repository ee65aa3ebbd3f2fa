// Stand-in for UnityEngine.Screen (Unity engine): a 1920x1080 screen; SetResolution keeps the values.
namespace UnityEngine {
    public static class Screen {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        public static Resolution[] resolutions {
            get {
                return new[] {
                    new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1920, height = 1080, refreshRate = 60 }
                };
            }
        }

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode) {
            // The new size applies at once here, whereas Unity switches resolution only after the
            // current frame ends.
            Screen.width = width;
            Screen.height = height;
            fullScreenMode = fullscreenMode;
        }
    }
}
