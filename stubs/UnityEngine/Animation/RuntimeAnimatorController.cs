// Stand-in for the Unity engine: RuntimeAnimatorController, an animator's state machine asset (by name).
namespace UnityEngine
{
    public partial class RuntimeAnimatorController : Object { }
}
