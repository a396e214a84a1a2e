/// <summary>
/// Util's members for the debug console.
/// </summary>
public static partial class Util
{
    /// <summary>
    /// The last network round trip in milliseconds, set by the game's scripts; the console shows it.
    /// </summary>
    public static int pingValue = 0;

    /// <summary>
    /// The version SetVersion gave last (the resources' version).
    /// </summary>
    public static string GetVersion()
    {
        return _version;
    }
}
