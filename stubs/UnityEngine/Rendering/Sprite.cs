// Stand-in for the Unity engine: Sprite, a blank picture (missing art).
namespace UnityEngine
{
    public partial class Sprite : Object
    {
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterPlaceholder() { Placeholders.Makers[typeof(Sprite)] = n => new Sprite(); }
    }
}
