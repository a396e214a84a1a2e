// Stand-in for Unity's event system: IBeginDragHandler, called by the EventSystem on the object under the pointer.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
}
