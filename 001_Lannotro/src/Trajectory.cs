using UnityEngine;

/// <summary>
/// Base of the movement paths of projectiles. Subclasses give the path: CalcPosition returns the
/// point at costTime, in path space (z along the ground from start toward target, y up, x to the
/// side), which UpdateTransPosition places in the world. The motion ends when totalTime has passed
/// (or, with no totalTime or a subclass that keeps no costTime, within stoppingDistance of the target),
/// then CallBack runs once.
/// A paused trajectory holds where it is.
/// </summary>
public class Trajectory : MonoBehaviour
{
    public Vector3 startPosition;
    public Vector3 targetPosition;
    public float horizontalSpeed;
    public float stoppingDistance;
    public float totalTime;
    [HideInInspector]
    public float costTime;
    [HideInInspector]
    public bool isRunning;
    /// <summary>The object faces along its motion.</summary>
    public bool isForwardLine = true;

    protected Vector3 _lastPosition;
    private Util.VoidDelegateXArgs _callBack;
    private bool _isFirstUpdate;
    private bool _isPause;

    public Util.VoidDelegateXArgs CallBack
    {
        get { return _callBack; }
        set { _callBack = value; }
    }

    public virtual void Start()
    {
        Init();
    }

    public virtual void Init()
    {
        costTime = 0;
        isRunning = true;
        _isFirstUpdate = true;
        _lastPosition = Vector3.zero;
        float distance = Util.GetXZProj(targetPosition - startPosition).magnitude;
        totalTime = horizontalSpeed > 0 ? distance / horizontalSpeed : 0;
        transform.position = GetInitPosition();
    }

    public virtual void Update()
    {
        if (!isRunning || IsPause())
        {
            return;
        }
        costTime += FightTime.deltaTime;
        UpdateTransPosition(CalcPosition());
        CheckArrived();
    }

    public void Stop()
    {
        isRunning = false;
    }

    public bool IsFirstUpdate()
    {
        return _isFirstUpdate;
    }

    public bool IsPause()
    {
        return _isPause;
    }

    public void SetPauseState(bool state)
    {
        _isPause = state;
    }

    /// <summary>
    /// Ends the motion when its time is up, or, for a path that has or keeps no time, near the target.
    /// </summary>
    protected void CheckArrived()
    {
        if (!isRunning)
        {
            return;
        }
        bool arrived = totalTime > 0 && costTime > 0 ? costTime >= totalTime
            : Vector3.Distance(transform.position, targetPosition) <= stoppingDistance;
        if (arrived)
        {
            OnFinish();
        }
    }

    /// <summary>
    /// Ends the path at once; the subclasses with a leaving animation play it first.
    /// </summary>
    public virtual void StarDestroy()
    {
        OnFinish();
    }

    protected virtual Vector3 CalcPosition()
    {
        return _lastPosition;
    }

    protected virtual void UpdateTransPosition(Vector3 position)
    {
        Vector3 forward = Util.GetXZProj(targetPosition - startPosition).normalized;
        Vector3 side = Vector3.Cross(Vector3.up, forward);
        Vector3 world = startPosition + forward * position.z + Vector3.up * position.y + side * position.x;
        if (isForwardLine && world != transform.position)
        {
            transform.forward = (world - transform.position).normalized;
        }
        transform.position = world;
        OnUpdatePosition(_lastPosition, position);
        _lastPosition = position;
        _isFirstUpdate = false;
    }

    protected virtual Vector3 GetInitPosition()
    {
        return startPosition;
    }

    protected virtual void OnUpdatePosition(Vector3 lastPos, Vector3 pos)
    {
    }

    protected virtual void OnFinish()
    {
        Stop();
        if (_callBack != null)
        {
            Util.VoidDelegateXArgs callBack = _callBack;
            _callBack = null;
            callBack();
        }
    }
}
