// Stand-in for the Unity engine: Texture2D, an image that holds its pixels (nothing is drawn).
namespace UnityEngine
{
    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        Color[] _pixels;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        Color[] Pixels { get { return _pixels ?? (_pixels = new Color[width * height]); } }

        /// <summary>Coordinates outside the image clamp or repeat by the wrap mode, as Unity reads them.</summary>
        int Index(int x, int y)
        {
            if (wrapMode == TextureWrapMode.Repeat)
            {
                x = ((x % width) + width) % width;
                y = ((y % height) + height) % height;
            }
            else
            {
                x = System.Math.Clamp(x, 0, width - 1);
                y = System.Math.Clamp(y, 0, height - 1);
            }
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return Pixels[Index(x, y)]; }
        public void SetPixel(int x, int y, Color color) { Pixels[Index(x, y)] = color; }
        /// <summary>Sends the pixels to the graphics card in Unity; the stand-in draws from its own copy.</summary>
        public void Apply() { }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
}
