// Stand-in for Unity's UI: LayoutGroup, places its active RectTransform children inside its rect, from the
// top-left corner inwards by its padding. Runs on enable and at each canvas update.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class LayoutGroup : UIBehaviour
    {
        RectOffset _padding = new RectOffset();
        public RectOffset padding { get { return _padding; } set { _padding = value; } }

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        protected List<RectTransform> rectChildren
        {
            get
            {
                var list = new List<RectTransform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    var rt = transform.GetChild(i) as RectTransform;
                    if (rt != null && rt.gameObject.activeInHierarchy) list.Add(rt);
                }
                return list;
            }
        }

        protected virtual void OnEnable() { CanvasUpdateRegistry.RegisterLayout(this); CalculateLayout(); }
        protected virtual void OnDisable() { CanvasUpdateRegistry.UnregisterLayout(this); }

        public abstract void CalculateLayout();

        // Puts a child whose box starts at (left, top) measured from the group's top-left corner.
        protected void SetChildAlongAxes(RectTransform child, float left, float top)
        {
            Rect r = rectTransform.rect;
            Vector2 size = child.sizeDelta;
            Vector3 p = child.localPosition;
            p.x = r.xMin + left + size.x * child.pivot.x;
            p.y = r.yMax - top - size.y * (1f - child.pivot.y);
            child.localPosition = p;
        }
    }
}
