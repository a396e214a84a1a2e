// Stand-in for Unity's GUIStyle: holds the look of a GUI control; nothing is drawn.
namespace UnityEngine
{
    public partial class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
    }
}
