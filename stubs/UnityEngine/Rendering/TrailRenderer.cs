// Stand-in for the Unity engine: TrailRenderer, which holds its widths, time and colours and draws nothing.
namespace UnityEngine
{
    public partial class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float time { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }
}
