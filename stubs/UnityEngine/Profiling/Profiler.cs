// Stand-in for the Unity engine: Profiler; samples are counted, nothing is measured; memory figures are
// read from the .NET runtime.
using System;

namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        public static int openSamples { get; private set; }
        public static void BeginSample(string name) { openSamples++; }
        public static void EndSample() { if (openSamples > 0) openSamples--; }

        /// <summary>Memory the process uses, in bytes.</summary>
        public static long usedHeapSizeLong { get { return Environment.WorkingSet; } }
        /// <summary>Bytes held by live managed objects.</summary>
        public static long GetMonoUsedSizeLong() { return GC.GetTotalMemory(false); }
        /// <summary>Size of the managed heap, in bytes.</summary>
        public static long GetMonoHeapSizeLong() { return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
    }
}
