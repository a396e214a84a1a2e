/// <summary>
/// Tuning of the exploration camera (ExploreCamControl): its pitch and distance behind the target, the drag and
/// glide factors, the follow smoothing, the X/Z bounds of the camera and its field of view. Lua fills it through
/// the wraps, CameraTest from a Hashtable.
/// </summary>
[System.Serializable]
public class ExploreCamFactor
{
    public float defaultRotX = 35f;
    public float defaultRotY;
    public float defaultRotZ;
    public float defaultX;
    public float distance = 35f;
    public float dragSensitivity = 1.5f;
    public float moveFactor = 0.4f;
    public float autoMoveFactor1 = 1f;
    public float autoMoveFactor2 = 0.85f;
    public float smoothTime = 0.05f;
    public float minX;
    public float maxX;
    public float minZ;
    public float maxZ;
    public float fieldOfView = 40f;
}
