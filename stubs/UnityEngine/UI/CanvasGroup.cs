// Stand-in for Unity's UI: CanvasGroup, the alpha of everything below it (held, not drawn).
namespace UnityEngine
{
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
