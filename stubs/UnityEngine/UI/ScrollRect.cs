// Stand-in for Unity's UI: ScrollRect, moves its content by pointer drags on the allowed axes and raises
// onValueChanged (the normalized position) in LateUpdate when the content has moved.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        Vector2 _pointerStart;
        Vector3 _contentStart;
        Vector3 _prevPosition;

        RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

        /// <summary>
        /// Read-only in this stub. In Unity, setting normalizedPosition also scrolls the content.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get
            {
                if (content == null) return Vector2.zero;
                Rect view = viewRect.rect;
                Rect c = content.rect;
                Vector3 p = viewRect.InverseTransformPoint(content.position);
                float minX = p.x + c.xMin, minY = p.y + c.yMin;
                float hx = c.width - view.width, hy = c.height - view.height;
                return new Vector2(hx > 0 ? (view.xMin - minX) / hx : 0f, hy > 0 ? (view.yMin - minY) / hy : 0f);
            }
        }

        protected virtual void OnEnable() { if (content != null) _prevPosition = content.localPosition; }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (content == null) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out _pointerStart);
            _contentStart = content.localPosition;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local)) return;
            Vector2 offset = local - _pointerStart;
            Vector3 pos = _contentStart;
            if (horizontal) pos.x += offset.x;
            if (vertical) pos.y += offset.y;
            // The content follows the pointer with no clamping, elasticity or inertia, unlike
            // Unity's ScrollRect.
            content.localPosition = pos;
        }

        public void OnEndDrag(PointerEventData eventData) { }

        protected virtual void LateUpdate()
        {
            if (content == null || content.localPosition == _prevPosition) return;
            _prevPosition = content.localPosition;
            onValueChanged.Invoke(normalizedPosition);
        }
    }
}
