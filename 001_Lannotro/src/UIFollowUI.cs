/*
 * Keeps this object at the world position of a target transform, shifted by a 2D offset in local
 * space. It repositions only when the target has moved since the last frame, or at once when the
 * offset changes.
 */
using UnityEngine;

public class UIFollowUI : MonoBehaviour {

    [SerializeField]
    Transform _rect;
    Vector3 _curFollowPos = Vector3.zero;
    Vector2 _offset = Vector2.zero;

    void Update()
    {
        // Unity's Vector3 equality is approximate, and the last position starts at zero, so a
        // target resting at the world origin is never followed until it moves.
        if (_rect == null
            || _rect.transform.position == _curFollowPos)
        {
            return;
        }
        _curFollowPos = _rect.transform.position;
        UpdatePosition();
        

    }

    void UpdatePosition()
    {
        transform.position = _curFollowPos;
        // The world position is set first; the offset is then added in parent space, leaving z
        // unchanged.
        transform.localPosition = new Vector3(
            transform.localPosition.x + _offset.x,
            transform.localPosition.y + _offset.y,
            transform.localPosition.z);

    }

    public void SetOffset(Vector2 vec2)
    {
        _offset = vec2;
        UpdatePosition();
    }


    public void SetFollowUi(Transform tr)
    {
        _rect = tr;
    }
}
