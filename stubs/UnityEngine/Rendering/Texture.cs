// Stand-in for the Unity engine: Texture, the base of images; it holds its size and draws nothing.
namespace UnityEngine
{
    public partial class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
