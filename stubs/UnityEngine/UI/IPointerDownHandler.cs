// Stand-in for Unity's event system: IPointerDownHandler, called by the EventSystem on the object under the pointer.
namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
}
