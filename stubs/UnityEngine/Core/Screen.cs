// Stand-in for Unity's Screen, SleepTimeout and QualitySettings, plain: a fixed 1080x1920 portrait
// screen; sleepTimeout and vSyncCount keep the value set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1080; } }

        public static int height { get { return 1920; } }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
