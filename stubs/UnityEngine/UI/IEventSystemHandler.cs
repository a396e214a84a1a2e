// Stand-in for Unity's IEventSystemHandler: the base of the pointer event handler interfaces.
namespace UnityEngine.EventSystems
{
    public partial interface IEventSystemHandler
    {
    }
}
