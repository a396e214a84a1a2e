// Stand-in for the Unity engine: Screen, the size of the device's screen in pixels (set by the player or a test).
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
