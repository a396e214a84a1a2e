/*
 * Reads the Android activity the Unity player runs in, from the static currentActivity field of
 * UnityPlayer's Java class.
 */
using UnityEngine;

/// <summary>
/// Android helpers: the game's activity.
/// </summary>
public static class AndroidUtils
{
    public static AndroidJavaObject Activity
    {
        get
        {
            // Each read makes a new class reference and looks the activity up again, so nothing is
            // cached.
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
