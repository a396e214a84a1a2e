// Stand-in for Unity's UI: RawImage, a graphic showing a texture through its material (held, not drawn).
namespace UnityEngine.UI
{
    public partial class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
