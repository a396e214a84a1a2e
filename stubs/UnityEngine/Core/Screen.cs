// Stand-in for the Unity engine: Screen, the device's screen size in pixels, set by the player.
namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }
}
