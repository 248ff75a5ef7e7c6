// Stand-in for the Unity engine: Screen, the window's size (1920x1080 until SetResolution changes them).
namespace UnityEngine
{
    public enum FullScreenMode
    {
        FullScreenWindow
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;

        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
