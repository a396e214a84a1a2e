// Stand-in for the Unity engine: Graphics; setting the render target makes it the active render texture.
namespace UnityEngine
{
    public static partial class Graphics
    {
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
    }
}
