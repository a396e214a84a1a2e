// Stand-in for the Unity engine: RectOffset, the four insets of a rectangle (layout padding).
namespace UnityEngine
{
    public partial class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public RectOffset() { }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}
