// Stand-in for Unity's event system: IEventSystemHandler, the base of the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}
