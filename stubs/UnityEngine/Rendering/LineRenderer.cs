// Stand-in for the Unity engine: LineRenderer, which holds its points, widths and colours.
namespace UnityEngine
{
    public partial class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0, 1));
        public float widthMultiplier { get; set; } = 1f;
        public LineAlignment alignment { get; set; }
        public int positionCount
        {
            get { return _positions.Length; }
            set { var p = new Vector3[value]; System.Array.Copy(_positions, p, System.Math.Min(value, _positions.Length)); _positions = p; }
        }
        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public Vector3 GetPosition(int index) { return _positions[index]; }
        /// <summary>
        /// This resets positionCount to the array length, unlike Unity, which keeps positionCount
        /// and copies only that many points.
        /// </summary>
        public void SetPositions(Vector3[] positions) { _positions = (Vector3[])positions.Clone(); }
    }
}

namespace UnityEngine
{
    public enum LineAlignment { View = 0, Local = 1, TransformZ = 1 }
}
