// Stand-in for Unity's Screen, Resolution and QualitySettings: held values (nothing is displayed).
namespace UnityEngine
{
    public sealed class Screen
    {
        private static readonly Resolution[] available =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; }
        public static Resolution[] resolutions { get { return (Resolution[])available.Clone(); } }

        /// <summary>
        /// The new size applies at once in this stub, while Unity switches resolution only when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            SetResolution(1920, 1080, true);
            showCursor = true;
        }

        static Screen() { Reset(); }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }
}
