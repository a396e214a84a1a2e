// Stand-in for Unity's IDragHandler.
namespace UnityEngine.EventSystems
{
    public partial interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
