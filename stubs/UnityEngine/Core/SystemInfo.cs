// Stand-in for the Unity engine: SystemInfo, what the device supports.
namespace UnityEngine
{
    public static partial class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }
}
