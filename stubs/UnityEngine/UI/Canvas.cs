// Stand-in for the Unity engine: Canvas, the root of a UI tree: how it is placed on screen and its sorting
// settings; it draws nothing. As in Unity, a root canvas drives its own RectTransform: the screen's size over
// its CanvasScaler's scale, on the screen (overlay) or on its camera's plane (camera mode); a nested canvas
// uses its root canvas's render mode and camera.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed partial class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
        const float kPlaneDistance = 100f; // Unity's default distance of a camera canvas from its camera

        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public Canvas rootCanvas { get { var all = GetComponentsInParent<Canvas>(); return all[all.Length - 1]; } }

        void OnEnable() { Fit(); }
        void LateUpdate() { Fit(); }

        void Fit()
        {
            var rt = transform as RectTransform;
            if (rt == null || rootCanvas != this || renderMode == RenderMode.WorldSpace) return;
            var scaler = GetComponent<UI.CanvasScaler>();
            float scale = scaler != null && scaler.isActiveAndEnabled ? scaler.scale : 1f;
            rt.sizeDelta = new Vector2(Screen.width / scale, Screen.height / scale);
            Camera cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
            if (cam == null)
            {
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
                rt.rotation = Quaternion.identity;
                rt.localScale = Vector3.one * scale;
                return;
            }
            Transform ct = cam.transform;
            rt.position = ct.position + ct.forward * kPlaneDistance;
            rt.rotation = ct.rotation;
            Vector3 bottom = cam.ViewportToWorldPoint(new Vector3(0f, 0f, kPlaneDistance)), top = cam.ViewportToWorldPoint(new Vector3(0f, 1f, kPlaneDistance));
            rt.localScale = Vector3.one * ((top - bottom).magnitude / Screen.height * scale);
        }
    }
}
