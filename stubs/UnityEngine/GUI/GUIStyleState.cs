// Stand-in for Unity's GUIStyleState: the background and text colour of a GUI style state.
namespace UnityEngine
{
    public partial class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }
}
