// Stand-in for the Unity engine: Camera maths (viewport, screen and world points, rays through the view) and the
// render step, which draws nothing but sends OnWillRenderObject with the camera current.
// The camera looks along its transform's forward; perspective uses fieldOfView (vertical) and the screen's aspect.
namespace UnityEngine
{
    [System.Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public partial class Camera
    {
        public delegate void CameraCallback(Camera cam);
        /// <summary>The camera rendering now, during the frame's render step; null outside it.</summary>
        public static Camera current { get; private set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        // Half sizes of the view at distance 1 (perspective) or of the whole view (orthographic).
        Vector2 HalfSize(float depth)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfSize(orthographic ? 1f : local.z);
            return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfSize(orthographic ? 1f : position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z); }
        public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        /// <summary>A ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        /// <summary>
        /// The frame's render step, drawing nothing: each enabled camera in turn is current while the scripts on
        /// the enabled renderers in its culling mask get OnWillRenderObject.
        /// </summary>
        internal static void Render()
        {
            foreach (Camera cam in allCameras)
            {
                current = cam;
                foreach (GameObject go in Player.SceneObjects())
                {
                    Renderer r = go.GetComponent<Renderer>();
                    if (r == null || !r.enabled || !go.activeInHierarchy || (cam.cullingMask & 1 << go.layer) == 0) continue;
                    foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) if (b.isActiveAndEnabled) Player.SendMessageTo(b, "OnWillRenderObject");
                }
            }
            current = null;
        }
    }
}
