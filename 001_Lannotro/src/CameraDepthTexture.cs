/*
 * Before a camera renders this object, turns on that camera's depth texture when image effects are
 * supported and caps the material shader's LOD at 200, or 100 otherwise; it returns early without
 * an enabled renderer, material or current camera.
 */
using UnityEngine;

/// <summary>
/// CameraDepthTexture
/// </summary>
[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class CameraDepthTexture : MonoBehaviour
{
    private Renderer mRen;

    void Awake()
    {
        mRen = GetComponent<Renderer>();
    }

    void OnWillRenderObject()
    {
        if (!enabled || !mRen || !mRen.enabled)
            return;

        Material mat = mRen.sharedMaterial;
        if (!mat)
            return;

        Camera cam = Camera.current;
        if (!cam)
            return;

        bool isSupportDepth = SystemInfo.supportsImageEffects;
        if (isSupportDepth)
        {
            cam.depthTextureMode |= DepthTextureMode.Depth;
        }
        // maximumLOD is set on the shader, so it affects every material that uses it.
        mat.shader.maximumLOD = isSupportDepth ? 200 : 100;
    }
}
