/*
 * Draws a coloured overlay that fills its RectTransform except for a rectangular hole around a
 * target's on-screen position, and lets pointer events through only inside that hole. Update
 * projects the target's world position through mainCamera to the screen, then through uiCamera
 * into this rect's local space. It caches the hole in _targetRect and rebuilds the mesh when the
 * position or size changes. OnPopulateMesh builds the overlay as four quads around the hole, while
 * IsRaycastLocationValid and IsTargetRectContainsScreenPoint test screen points against the same
 * cached rect.
 */
using UnityEngine;
using System;

public class GoHighLightMask : UnityEngine.UI.Graphic, UnityEngine.ICanvasRaycastFilter
{
    public Camera mainCamera;
    public Camera uiCamera;
    public Transform targetTransform;
    public Vector2 targetSize = Vector2.zero;

    /// <summary>
    /// Fired by ResetTargetRect each time the hole is recomputed; it holds at most the one listener
    /// passed to SetTargetTransform.
    /// </summary>
    private UnityEngine.Events.UnityEvent _onTargetRectChange;
    /// <summary>
    /// True while both cameras and an active target exist; OnPopulateMesh draws nothing while it is
    /// false.
    /// </summary>
    private bool _isValid = false;
    private Vector2 _targetCenter = Vector2.zero;
    /// <summary>
    /// The last target position and size used, so the projection is redone only when one of them
    /// changes.
    /// </summary>
    private Vector3 _targetPosition = Vector3.zero;
    private Vector2 _targetSizeTmp = Vector2.zero;
    /// <summary>
    /// The hole in this rect's local space, stored as its minimum corner plus its size.
    /// </summary>
    private Rect _targetRect = new Rect(0, 0, 0, 0);
    private Vector2 _localRaycastPos = Vector2.zero;

    void Update()
    {
        if (uiCamera == null || uiCamera.gameObject == null || mainCamera == null || mainCamera.gameObject == null || targetTransform == null || targetTransform.gameObject == null || !targetTransform.gameObject.activeInHierarchy)
        {
            // Dirtying only on the change from valid to invalid avoids rebuilding the mesh every
            // frame while there is no target.
            if (_isValid)
            {
                _isValid = false;

                SetAllDirty();
            }

            return;
        }

        if (!_isValid)
        {
            _isValid = true;

            SetAllDirty();
        }

        if (_targetPosition != targetTransform.position || _targetSizeTmp != targetSize)
        {
            _targetPosition = targetTransform.position;
            // Two-step projection: world to screen with the scene camera, then screen to local
            // point with the UI camera, giving the hole's centre.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, RectTransformUtility.WorldToScreenPoint((Camera)mainCamera, targetTransform.position), (Camera)uiCamera, out _targetCenter);
            _targetSizeTmp = targetSize;
            ResetTargetRect();
            SetAllDirty();
        }
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (uiCamera == null || uiCamera.gameObject == null)
        {
            return false;
        }

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, (Camera)uiCamera, out _localRaycastPos);

        bool isTargetRectContains = _targetRect.Contains(new Vector3(_localRaycastPos.x, _localRaycastPos.y, 0f));
        // Returning false inside the hole makes this graphic ignore the hit there, so clicks reach
        // whatever lies beneath; everywhere else the overlay blocks them.
        return !isTargetRectContains;
    }

    protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh)
    {
        vh.Clear();

        if (!_isValid)
        {
            return;
        }

        // Local bounds as (xMin, yMin, xMax, yMax), derived from the pivot: width 200 with pivot
        // 0.5 gives -100 to 100.
        var maskRect = new Vector4(-rectTransform.pivot.x * rectTransform.rect.width, -rectTransform.pivot.y * rectTransform.rect.height, (1.0f - rectTransform.pivot.x) * rectTransform.rect.width, (1.0f - rectTransform.pivot.y) * rectTransform.rect.height);
        // Same layout for the hole: centre (10, 20) and size (40, 30) give x -10, y 5, z 30 and w
        // 35.
        var targetRect = new Vector4(_targetCenter.x - targetSize.x / 2.0f, _targetCenter.y - targetSize.y / 2.0f, _targetCenter.x + targetSize.x * 0.5f, _targetCenter.y + targetSize.y * 0.5f);
        UIVertex uIVertex = UIVertex.simpleVert;
        // Vertices 0 to 3 form the full-height strip left of the hole.
        uIVertex.position = new Vector2(maskRect.x, maskRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(maskRect.x, maskRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.x, maskRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.x, maskRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        // Vertices 4 to 7 cover the band above the hole, between its left and right edges.
        uIVertex.position = new Vector2(targetRect.x, targetRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.x, maskRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.z, maskRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.z, targetRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        // Vertices 8 to 11 form the full-height strip right of the hole.
        uIVertex.position = new Vector2(targetRect.z, maskRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.z, maskRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(maskRect.z, maskRect.w);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(maskRect.z, maskRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        // Vertices 12 to 15 cover the band below the hole, so together the four quads leave only
        // the hole empty.
        uIVertex.position = new Vector2(targetRect.x, maskRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.x, targetRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.z, targetRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);
        uIVertex.position = new Vector2(targetRect.z, maskRect.y);
        uIVertex.color = color;
        vh.AddVert(uIVertex);

        // Each pair of triangles closes one quad from its four vertices.
        vh.AddTriangle(0, 1, 2);
        vh.AddTriangle(2, 3, 0);
        vh.AddTriangle(4, 5, 6);
        vh.AddTriangle(6, 7, 4);
        vh.AddTriangle(8, 9, 10);
        vh.AddTriangle(10, 11, 8);
        vh.AddTriangle(12, 13, 14);
        vh.AddTriangle(14, 15, 12);
    }

    void ResetTargetRect()
    {
        _targetRect.x = _targetCenter.x - targetSize.x / 2.0f;
        _targetRect.y = _targetCenter.y - targetSize.y / 2.0f;
        _targetRect.width = targetSize.x;
        _targetRect.height = targetSize.y;
        // The change callback fires after the rect is updated, so GetTargetRect already returns
        // the new value.
        if (_onTargetRectChange != null)
        {
            _onTargetRectChange.Invoke();
        }
    }

    public void SetTargetTransform(Transform targetTransform, Vector2 size, UnityEngine.Events.UnityAction onTargetRectChange = null)
    {
        this.targetTransform = targetTransform;
        this.targetSize = size;

        // The target and size are stored even when this returns early, and Update computes the
        // hole once the cameras and target become usable; the callback is not registered on that
        // path.
        if (uiCamera == null || uiCamera.gameObject == null || mainCamera == null || mainCamera.gameObject == null || targetTransform == null || targetTransform.gameObject == null || !targetTransform.gameObject.activeInHierarchy)
        {
            return;
        }

        if (onTargetRectChange != null)
        {
            if (_onTargetRectChange == null)
            {
                _onTargetRectChange = new UnityEngine.Events.UnityEvent();
            }
            // Replaces any earlier listener, so only the latest callback is kept.
            _onTargetRectChange.RemoveAllListeners();
            _onTargetRectChange.AddListener(onTargetRectChange);
        }

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, RectTransformUtility.WorldToScreenPoint((Camera)mainCamera, this.targetTransform.position), (Camera)uiCamera, out _targetCenter);
        ResetTargetRect();
    }

    public void ClearTargetTransform()
    {
        // Update then sees no target, marks the mask invalid, and the next rebuild clears the
        // mesh.
        this.targetTransform = null;
    }

    public Rect GetTargetRect()
    {
        return _targetRect;
    }

    public bool IsTargetRectContainsScreenPoint(Vector2 sp)
    {
        if (uiCamera == null || uiCamera.gameObject == null)
        {
            return false;
        }

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, sp, (Camera)uiCamera, out _localRaycastPos);

        bool isTargetRectContains = _targetRect.Contains(new Vector3(_localRaycastPos.x, _localRaycastPos.y, 0f));
        // Unlike IsRaycastLocationValid, this returns true inside the hole.
        if (isTargetRectContains) return true;
        return false;
    }
}
