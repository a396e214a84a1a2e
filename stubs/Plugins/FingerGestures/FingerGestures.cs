// Stand-in for the FingerGestures plug-in: recognizers that turn the touches the player scripts through the
// engine stand-in (Input.touches, read each frame in the recognizer's Update) into drag, pinch and tap gestures
// and raise OnGesture. A gesture's Selection is the object the main camera's ray through its point hits first.
using UnityEngine;

public enum ContinuousGesturePhase { None = 0, Started = 1, Updated = 2, Ended = 3 }

/// <summary>The plug-in's manager component; the recognizers read the input themselves.</summary>
public class FingerGestures : MonoBehaviour
{
}

public class Gesture
{
    public Vector2 Position { get; internal set; }
    public GameObject Selection { get; internal set; }
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class DragGesture : ContinuousGesture
{
    /// <summary>Movement since the last event, in pixels.</summary>
    public Vector2 DeltaMove { get; internal set; }
}

public class PinchGesture : ContinuousGesture
{
    /// <summary>Change of the gap since the last event, in pixels (positive when the fingers part).</summary>
    public float Delta { get; internal set; }
    /// <summary>Distance between the two fingers, in pixels.</summary>
    public float Gap { get; internal set; }
}

public class TapGesture : Gesture
{
}

public abstract class GestureRecognizer : MonoBehaviour
{
    /// <summary>Recognize only while exactly the gesture's own number of fingers touches the screen.</summary>
    public bool IsExclusive;

    protected static GameObject Pick(Vector2 screenPos)
    {
        Camera cam = Camera.main;
        RaycastHit hit;
        return cam != null && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit) ? hit.collider.gameObject : null;
    }

    protected static bool Down(Touch t) { return t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled; }

    protected static int Find(Touch[] touches, int fingerId)
    {
        for (int i = 0; i < touches.Length; i++) if (touches[i].fingerId == fingerId) return i;
        return -1;
    }

    void Update() { Recognize(Input.touches); }

    protected abstract void Recognize(Touch[] touches);
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
    public delegate void GestureEventHandler(T gesture);
    public event GestureEventHandler OnGesture;

    protected void Raise(T gesture) { if (OnGesture != null) OnGesture(gesture); }
}

/// <summary>One finger moving more than MoveTolerance pixels: Started, Updated on each move, Ended on release.</summary>
public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
    public float MoveTolerance = 5f;
    int _finger = -1;
    bool _active;
    Vector2 _start, _last;
    GameObject _selection;

    DragGesture Make(ContinuousGesturePhase phase, Vector2 position, Vector2 delta)
    {
        return new DragGesture { Phase = phase, Position = position, DeltaMove = delta, Selection = _selection };
    }

    protected override void Recognize(Touch[] touches)
    {
        int i = Find(touches, _finger);
        if (_finger >= 0 && (i < 0 || !Down(touches[i]) || IsExclusive && touches.Length > 1))
        {
            if (_active) Raise(Make(ContinuousGesturePhase.Ended, i >= 0 ? touches[i].position : _last, Vector2.zero));
            _finger = -1;
            _active = false;
            return;
        }
        if (_finger < 0)
        {
            if (touches.Length == 0 || IsExclusive && touches.Length > 1 || touches[0].phase != TouchPhase.Began) return;
            _finger = touches[0].fingerId;
            _start = _last = touches[0].position;
            _selection = Pick(_start);
            return;
        }
        Vector2 pos = touches[i].position;
        if (!_active)
        {
            if (pos == _start || (pos - _start).magnitude <= MoveTolerance && MoveTolerance > 0f) return;
            _active = true;
            Raise(Make(ContinuousGesturePhase.Started, pos, pos - _start));
        }
        else if (pos != _last) Raise(Make(ContinuousGesturePhase.Updated, pos, pos - _last));
        _last = pos;
    }
}

/// <summary>
/// Two fingers whose gap changes by at least MinDistance pixels while they move against each other (the dot of
/// their directions at most MinDOT): Started, Updated on each change of the gap, Ended when a finger lifts.
/// </summary>
public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
    public float MinDistance = 5f;
    public float MinDOT = -0.7f;
    bool _tracking, _active;
    float _startGap, _lastGap;
    Vector2 _lastMid;
    GameObject _selection;

    PinchGesture Make(ContinuousGesturePhase phase, Vector2 mid, float delta, float gap)
    {
        return new PinchGesture { Phase = phase, Position = mid, Delta = delta, Gap = gap, Selection = _selection };
    }

    protected override void Recognize(Touch[] touches)
    {
        if (!((touches.Length == 2 || !IsExclusive && touches.Length > 2) && Down(touches[0]) && Down(touches[1])))
        {
            if (_active) Raise(Make(ContinuousGesturePhase.Ended, _lastMid, 0f, _lastGap));
            _tracking = _active = false;
            return;
        }
        Touch a = touches[0], b = touches[1];
        float gap = (a.position - b.position).magnitude;
        Vector2 mid = (a.position + b.position) * 0.5f;
        _lastMid = mid;
        if (!_tracking)
        {
            _tracking = true;
            _startGap = _lastGap = gap;
            _selection = Pick(mid);
            return;
        }
        if (!_active)
        {
            Vector2 da = a.deltaPosition, db = b.deltaPosition;
            bool against = da == Vector2.zero || db == Vector2.zero || (da.x * db.x + da.y * db.y) / (da.magnitude * db.magnitude) <= MinDOT;
            if (gap == _startGap || Mathf.Abs(gap - _startGap) < MinDistance || !against) return;
            _active = true;
            Raise(Make(ContinuousGesturePhase.Started, mid, gap - _startGap, gap));
        }
        else if (gap != _lastGap) Raise(Make(ContinuousGesturePhase.Updated, mid, gap - _lastGap, gap));
        _lastGap = gap;
    }
}

/// <summary>One finger down and up again without moving more than MoveTolerance pixels.</summary>
public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
    public float MoveTolerance = 5f;
    int _finger = -1;
    Vector2 _start;

    protected override void Recognize(Touch[] touches)
    {
        if (_finger < 0)
        {
            if (touches.Length == 1 && touches[0].phase == TouchPhase.Began) { _finger = touches[0].fingerId; _start = touches[0].position; }
            return;
        }
        int i = Find(touches, _finger);
        if (i < 0 || touches.Length > 1 || (touches[i].position - _start).magnitude > MoveTolerance) { _finger = -1; return; }
        if (Down(touches[i])) return;
        _finger = -1;
        Raise(new TapGesture { Position = touches[i].position, Selection = Pick(touches[i].position) });
    }
}
