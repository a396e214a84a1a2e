// Stand-in for Unity's event system: what a pointer event carries about the objects it reached.
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData
    {
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public Camera pressEventCamera { get; set; }
        public bool dragging { get; set; }
    }
}
