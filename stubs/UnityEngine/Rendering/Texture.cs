// Stand-in for Unity's Texture: the base of the textures; it draws nothing.
namespace UnityEngine
{
    public partial class Texture : Object
    {
    }
}
