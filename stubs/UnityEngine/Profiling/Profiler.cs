// Stand-in for Unity's Profiler: memory figures read from the .NET runtime.
using System;

namespace UnityEngine.Profiling
{
    public static partial class Profiler
    {
        /// <summary>Memory the process uses, in bytes.</summary>
        public static long usedHeapSizeLong { get { return Environment.WorkingSet; } }
        /// <summary>Bytes held by live managed objects.</summary>
        public static long GetMonoUsedSizeLong() { return GC.GetTotalMemory(false); }
        /// <summary>Size of the managed heap, in bytes.</summary>
        public static long GetMonoHeapSizeLong() { return Math.Max(GC.GetGCMemoryInfo().HeapSizeBytes, GC.GetTotalMemory(false)); }
    }
}
