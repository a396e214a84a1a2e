// Stand-in for the Unity engine: SystemInfo, the device: what it supports and its description, set by the player.
namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
        public static string deviceModel { get; set; } = "UnityPlayer stand-in";
        public static string operatingSystem { get; set; } = "Android OS 9 / API-28";
        public static string deviceUniqueIdentifier { get; set; } = "00000000-0000-0000-0000-000000000000";
        public static string deviceName { get; set; } = "stand-in";
    }
}
