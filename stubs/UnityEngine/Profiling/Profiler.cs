// Stand-in for the Unity engine: Profiler; samples are counted, nothing is measured.
namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        public static int openSamples { get; private set; }
        public static void BeginSample(string name) { openSamples++; }
        public static void EndSample() { if (openSamples > 0) openSamples--; }
    }
}
