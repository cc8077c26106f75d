// Stand-in for UnityEngine.Screen, Resolution and QualitySettings: the host's window
// (size settable by the host, 1280x720 at first) and display modes, kept as given.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool fullScreen { get; set; }
        // -2: the system setting (SleepTimeout.SystemSetting in Unity).
        public static int sleepTimeout { get; set; } = -2;

        // The host display's modes, smallest first.
        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080)
                };
            }
        }

        // The mode the screen is in now.
        public static Resolution currentResolution { get { return Mode(width, height); } }

        static Resolution Mode(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }
}
