// Stand-in for Unity's event system: IEndDragHandler, called by the EventSystem on the object under the pointer.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
