// Stand-in for Unity's UI: Image; it holds its sprite and fill and draws nothing.
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }
}
