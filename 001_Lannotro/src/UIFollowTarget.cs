using UnityEngine;

/// <summary>
/// Keeps a UI object over a point of the 3D scene: each frame the target is projected by the game
/// camera, moved up by hPercent of the screen height plus dist pixels and right by wPercent of the width,
/// and placed there through the UI camera (or in screen pixels when there is none).
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
    public Camera uiCamera;
    public Camera gameCamera;
    public Transform targetTran;
    public float hPercent;
    public float wPercent;
    public float dist;
    public Vector3 scaleMyself = Vector3.zero;

    void LateUpdate()
    {
        if (targetTran == null || gameCamera == null)
        {
            return;
        }
        Vector3 screen = gameCamera.WorldToScreenPoint(targetTran.position);
        screen.x += wPercent * Screen.width;
        screen.y += hPercent * Screen.height + dist;
        if (uiCamera != null)
        {
            Vector3 pos = uiCamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
            pos.z = transform.position.z;
            transform.position = pos;
        }
        else
        {
            transform.position = new Vector3(screen.x, screen.y, 0f);
        }
        if (scaleMyself != Vector3.zero)
        {
            transform.localScale = scaleMyself;
        }
    }
}
