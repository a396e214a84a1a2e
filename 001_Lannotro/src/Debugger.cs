using UnityEngine;

/// <summary>
/// The game's logger. Log is written only while useLog is on; warnings and errors always are.
/// A message with arguments is a string.Format pattern.
/// </summary>
public static class Debugger
{
    public static bool useLog = true;

    public static void Log(string str, params object[] args)
    {
        if (useLog) Debug.Log(Format(str, args));
    }

    public static void LogWarning(string str, params object[] args)
    {
        Debug.LogWarning(Format(str, args));
    }

    public static void LogError(string str, params object[] args)
    {
        Debug.LogError(Format(str, args));
    }

    static string Format(string str, object[] args)
    {
        return args == null || args.Length == 0 ? str : string.Format(str, args);
    }
}
