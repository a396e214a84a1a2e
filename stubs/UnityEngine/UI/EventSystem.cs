// Stand-in for Unity's EventSystem component.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
    }
}
