// Stand-in for Unity's UI: RawImage, a graphic showing a texture; it holds it and draws nothing.
namespace UnityEngine.UI
{
    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
