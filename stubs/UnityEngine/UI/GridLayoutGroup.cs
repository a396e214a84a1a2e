// Stand-in for Unity's UI: GridLayoutGroup, children as equal cells in rows, as many columns as fit the width.
namespace UnityEngine.UI
{
    public partial class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }

        public override void CalculateLayout()
        {
            float width = rectTransform.rect.width - padding.horizontal;
            int columns = System.Math.Max(1, (int)System.Math.Floor((width + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
            var children = rectChildren;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].sizeDelta = cellSize;
                SetChildAlongAxes(children[i], padding.left + (i % columns) * (cellSize.x + spacing.x), padding.top + (i / columns) * (cellSize.y + spacing.y));
            }
        }
    }
}
