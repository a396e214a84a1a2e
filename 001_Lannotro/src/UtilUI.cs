using UnityEngine;

/// <summary>
/// Util's helpers for the UI widgets, the animators and the trajectories.
/// </summary>
public static partial class Util
{
    /// <summary>
    /// Seconds as hours, minutes and seconds, "hh:mm:ss"; 3725 gives "01:02:05".
    /// </summary>
    public static string TimeToString(float time)
    {
        int total = (int)time;
        if (total < 0)
        {
            total = 0;
        }
        return string.Format("{0:00}:{1:00}:{2:00}", total / 3600, total % 3600 / 60, total % 60);
    }

    /// <summary>
    /// Gives the animator the controller at that asset path, loaded through the resource manager.
    /// </summary>
    public static void SetRuntimeAnimatorController(Animator anim, string path)
    {
        anim.runtimeAnimatorController = ioo.resourceManager.SpawnRawResources(path, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
    }

    /// <summary>
    /// The point projected on the XZ plane (y set to 0).
    /// </summary>
    public static Vector3 GetXZProj(Vector3 pos)
    {
        return new Vector3(pos.x, 0f, pos.z);
    }
}
