// Stand-in for the Unity engine: Texture, an image known by name and size.
namespace UnityEngine
{
    public partial class Texture : Object
    {
        /// <summary>
        /// The setter here stores the size, unlike Unity's Texture, whose setter throws.
        /// </summary>
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(Texture)] = n => new Texture(); }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
}
