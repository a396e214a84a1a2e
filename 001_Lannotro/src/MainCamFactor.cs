using UnityEngine;

/// <summary>
/// Tuning of the main-city camera (MainCamControl): the city and battle views with their camera animation ids,
/// the height range of the zoom with the X/Z bounds and the field of view at each end of it, and the drag,
/// glide, zoom and bounce factors. Lua fills it through MainCamFactorWrap, CameraTest from a Hashtable.
/// </summary>
[System.Serializable]
public class MainCamFactor
{
    public Vector3 mainPos;
    public int mainAnimId;
    public int mainAgainAnimId;
    public Vector3 battlePos;
    public int battleAnimId;

    // Zoom range of the camera height; a pinch may overshoot it by the bounce heights, and the camera springs back.
    public float minY;
    public float maxY;
    // The camera's fixed pitch and yaw (CameraTest reads rotateX but its Hashtable has no key for it).
    public float rotateX = 35f;
    public float rotateY;
    public float bounceZoomYForMinY;
    public float bounceZoomYForMaxY;
    // Drag speed at the lowest and the highest height.
    public float dragMinSensitivity = 5.5f;
    public float dragMaxSensitivity = 6.5f;

    // X/Z bounds of the camera at the lowest and at the highest height; between them they blend by height.
    public float minXForMinY;
    public float maxXForMinY;
    public float minZForMinY;
    public float maxZForMinY;
    public float minXForMaxY;
    public float maxXForMaxY;
    public float minZForMaxY;
    public float maxZForMaxY;

    // Zoom glide after a pinch: the release speed is scaled by factor 1 and kept by factor 2 each frame.
    public float autoZoomFactor1 = 1f;
    public float autoZoomFactor2 = 0.85f;
    // Move glide after a drag, the same way.
    public float autoMoveFactor1 = 1f;
    public float autoMoveFactor2 = 0.85f;
    // Share of the overshoot taken back each frame when the height springs back into range.
    public float bounceZoomFactor;
    public float moveFactor = 0.4f;
    // Height change per pixel of pinch.
    public float zoomFactor;
    public float fieldOfViewForMinY = 40f;
    public float fieldOfViewForMaxY = 40f;

    // Share of the previous drag step kept in the next (0: none).
    public float dragSmooth;
    // The glide starts above and stops at this squared speed in pixels a frame.
    public float autoMoveThreshold = 0.5f;
    // Finger moves shorter than this, in pixels, are ignored.
    public float deltaThreshold;
}
