// Stand-in for Unity's event system: IDragHandler, called by the EventSystem on the object under the pointer.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
