// Stand-in for the Unity engine: SpriteRenderer, which holds its sprite and colour and draws nothing.
namespace UnityEngine
{
    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
