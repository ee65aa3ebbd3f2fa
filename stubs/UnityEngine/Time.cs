// Stand-in for UnityEngine.Time (Unity engine): simulated clocks, 60 frames a second, advanced by Host's player loop.
namespace UnityEngine {
    /// <summary>
    /// Simulated clocks are held in static fields, and Reset restores them all to their start
    /// values.
    /// </summary>
    public static class Time {
        internal const float FrameSeconds = 1f / 60f;
        internal static double s_Time, s_Unscaled, s_FixedTime, s_LevelLoad;
        internal static float s_Delta = FrameSeconds;
        internal static bool s_InFixed;
        static float s_FixedDelta = 0.02f;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get { return s_FixedDelta; } set { s_FixedDelta = value > 0.0001f ? value : 0.0001f; } }
        public static float deltaTime { get { return s_InFixed ? s_FixedDelta : s_Delta; } }
        public static float unscaledDeltaTime { get { return FrameSeconds; } }
        public static float time { get { return (float)(s_InFixed ? s_FixedTime : s_Time); } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        /// <summary>
        /// This gives the simulated unscaled clock, unlike Unity, which reads real elapsed time.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoad); } }
        public static int frameCount { get; internal set; }

        internal static void Reset() {
            s_Time = s_Unscaled = s_FixedTime = s_LevelLoad = 0;
            s_Delta = FrameSeconds;
            s_InFixed = false;
            s_FixedDelta = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
