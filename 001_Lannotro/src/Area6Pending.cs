// TEMPORARY, until area 8 merges: Util.GetXZProj as area 8 writes it (UtilUI.cs). Delete this file
// when main has it.
using UnityEngine;

public static partial class Util
{
    public static Vector3 GetXZProj(Vector3 pos)
    {
        return new Vector3(pos.x, 0f, pos.z);
    }
}

// TEMPORARY, until area 4 (camera maths) merges: UIFollowTarget.cs stays out of the build and this
// holds its fields. Delete with UIFollowTarget's Compile Remove line.
public class UIFollowTarget : MonoBehaviour
{
    public Camera uiCamera;
    public Camera gameCamera;
    public Transform targetTran;
    public float hPercent;
    public float wPercent;
    public float dist;
    public Vector3 scaleMyself = Vector3.zero;
}
