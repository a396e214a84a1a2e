// Stand-in for Unity's UI: Image, a graphic with its fill amount; draws nothing.
namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        public float fillAmount { get; set; } = 1f;
    }
}
