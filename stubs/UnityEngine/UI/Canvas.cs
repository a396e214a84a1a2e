// Stand-in for the Unity engine: Canvas; it holds its sorting settings and draws nothing.
namespace UnityEngine
{
    public sealed partial class Canvas : Behaviour
    {
        public bool pixelPerfect { get; set; }
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }
}
