// Stand-in for Unity's Texture2D.
namespace UnityEngine
{
    public partial class Texture2D : Texture
    {
    }
}
