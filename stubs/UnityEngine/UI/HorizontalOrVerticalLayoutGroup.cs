// Stand-in for Unity's UI: HorizontalOrVerticalLayoutGroup, a row or column of children at their own sizes.
namespace UnityEngine.UI
{
    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        protected void LayoutAlong(bool isVertical)
        {
            float pos = isVertical ? padding.top : padding.left;
            foreach (var child in rectChildren)
            {
                if (isVertical) { SetChildAlongAxes(child, padding.left, pos); pos += child.sizeDelta.y + spacing; }
                else { SetChildAlongAxes(child, pos, padding.top); pos += child.sizeDelta.x + spacing; }
            }
        }
    }
}
