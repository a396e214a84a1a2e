// Stand-in for Unity's UI: HorizontalLayoutGroup, children side by side.
namespace UnityEngine.UI
{
    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayout() { LayoutAlong(false); }
    }
}
