using UnityEngine.Profiling;

/// <summary>
/// A named profiler sample; the name is a format string with its arguments.
/// </summary>
public static class ProfileSample
{
    public static void BeginSample(string format, params object[] args)
    {
        Profiler.BeginSample(args == null || args.Length == 0 ? format : string.Format(format, args));
    }

    public static void EndSample()
    {
        Profiler.EndSample();
    }
}
