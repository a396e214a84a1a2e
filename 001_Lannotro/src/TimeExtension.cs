using UnityEngine;

/// <summary>
/// The time a behaviour reads when it notes the moment something happened: the game clock, in
/// seconds since the start.
/// </summary>
public static class TimeExtension
{
    public static float GetSuperTime(this MonoBehaviour behaviour)
    {
        return Time.time;
    }
}
