// Stand-in for Unity's UI: Outline, a Shadow drawn all round.
namespace UnityEngine.UI
{
    public partial class Outline : Shadow { }
}
