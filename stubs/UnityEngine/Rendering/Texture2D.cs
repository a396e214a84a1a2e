// Stand-in for the Unity engine: Texture2D, an image of the given size.
namespace UnityEngine
{
    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
