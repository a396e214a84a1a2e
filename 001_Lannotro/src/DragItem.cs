/*
 * Lets a UI element be dragged. Each drag event projects the pointer onto the parent's rectangle
 * plane and moves the element by the change from the previous point, so the grab offset is kept
 * and the pivot does not jump to the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private RectTransform m_DraggingPlane;
    private Vector3 mCurPos = Vector3.zero;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (m_DraggingPlane == null)
        {
            // The parent RectTransform is looked up lazily, because nothing else assigns it.
            m_DraggingPlane = transform.parent as RectTransform;
        }
        Vector3 globalMousePos;
        
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            mCurPos = globalMousePos;
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_DraggingPlane == null)
        {
            m_DraggingPlane = transform.parent as RectTransform;
        }
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            // Moves by the change only: if the pointer goes from x=100 to x=104, the item moves 4
            // units to the right.
            transform.position += (globalMousePos - mCurPos);
            mCurPos = globalMousePos;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        mCurPos = Vector3.zero;
    }
}
