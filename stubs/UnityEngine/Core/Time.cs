// Stand-in for Unity's Time, plain: the frame driver (PlayerLoop.cs) advances it by the dt it is
// given; realtimeSinceStartup is that simulated clock too, unscaled.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time;
        internal static double s_realtime;
        internal static double s_levelLoadTime;
        internal static float s_deltaTime;
        internal static float s_unscaledDeltaTime;
        internal static int s_frameCount;
        internal static bool s_inFixed;
        private static float s_timeScale = 1f;
        private static float s_fixedDeltaTime = 0.02f;

        /// <summary>Scaled seconds of the last frame (fixedDeltaTime inside FixedUpdate).</summary>
        public static float deltaTime { get { return s_inFixed ? s_fixedDeltaTime : s_deltaTime; } }

        public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }

        public static float time { get { return (float)s_time; } }

        public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelLoadTime); } }

        public static float realtimeSinceStartup { get { return (float)s_realtime; } }

        /// <summary>Frames run since the start (or PlayerLoop.Reset).</summary>
        public static int frameCount { get { return s_frameCount; } }

        public static float fixedDeltaTime
        {
            get { return s_fixedDeltaTime; }
            set { s_fixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value < 0f ? 0f : value; }
        }

        internal static void ResetClock()
        {
            s_time = s_realtime = s_levelLoadTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_frameCount = 0;
            s_inFixed = false;
            s_timeScale = 1f;
            s_fixedDeltaTime = 0.02f;
        }
    }
}
