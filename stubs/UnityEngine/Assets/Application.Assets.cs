// Stand-in for the Unity engine: Application's loading priority and low-memory warning.
namespace UnityEngine
{
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static partial class Application
    {
        public delegate void LowMemoryCallback();
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static event LowMemoryCallback lowMemory;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>The device's low-memory warning, raised by the player or a test.</summary>
        public static void RaiseLowMemory() { lowMemory?.Invoke(); }
    }
}
