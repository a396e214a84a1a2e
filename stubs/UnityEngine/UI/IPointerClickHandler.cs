// Stand-in for Unity's event system: IPointerClickHandler, called by the EventSystem on the object under the pointer.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
