// Stand-in for the Unity engine: RenderTexture, a texture rendered into; it holds its size and format, draws nothing.
namespace UnityEngine
{
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7 }

    public partial class RenderTexture : Texture
    {
        bool _created;
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width; this.height = height; this.depth = depth; this.format = format;
        }
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public bool IsCreated() { return _created; }
        /// <summary>
        /// Only sets a flag in this stub, whereas Unity allocates the texture on the GPU here.
        /// </summary>
        public bool Create() { _created = true; return true; }
        public void Release() { _created = false; }
    }
}
