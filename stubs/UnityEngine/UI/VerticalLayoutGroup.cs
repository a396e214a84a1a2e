// Stand-in for Unity's UI: VerticalLayoutGroup, children one below the other.
namespace UnityEngine.UI
{
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayout() { LayoutAlong(true); }
    }
}
