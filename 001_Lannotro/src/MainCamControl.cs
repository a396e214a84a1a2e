using UnityEngine;

/// <summary>
/// The main-city camera. It keeps the pitch and yaw InitCamera gives it; one finger drags it over the city, two
/// fingers zoom it by height between the factor's minY and maxY (overshooting by the bounce heights and springing
/// back), and its X/Z bounds and field of view blend with the height. After a drag or a pinch the camera glides on
/// and slows down. Like CamCtrlBase, its owner calls Update and hands it the gestures.
/// </summary>
public class MainCamControl : CamCtrlBase
{
    private MainCamFactor _factors;
    private Util.VoidDelegateXArgs _onMove;
    private bool _isDebugDrag;
    private bool _canAutoMove = true;
    private bool _isCameraAutoMove;
    private bool _isZoomable = true;
    private bool _isMovable = true;
    private bool _isMovementEnabled = true;
    private bool _isPinching;
    private bool _isAutoZoom;
    // Last drag step in pixels, the start speed of the glide.
    private Vector2 _deltaMove;
    private float _zoomSpeed;

    public MainCamControl(Camera mainCamera) : base(mainCamera)
    {
    }

    public override void Update()
    {
        base.Update();
        if (_factors == null || !_updateAutoCamera)
        {
            return;
        }
        if (_isCameraAutoMove)
        {
            _deltaMove *= _factors.autoMoveFactor2;
            MoveByScreenDelta(_deltaMove);
            if (_deltaMove.sqrMagnitude <= _factors.autoMoveThreshold)
            {
                _deltaMove = Vector2.zero;
                _isCameraAutoMove = false;
            }
        }
        if (_isPinching)
        {
            return;
        }
        if (_isAutoZoom)
        {
            _zoomSpeed *= _factors.autoZoomFactor2;
            // The glide stops when it fades out or runs into the overshoot limit.
            if (Mathf.Abs(_zoomSpeed) < 0.01f || Zoom(_zoomSpeed) == 0f)
            {
                _isAutoZoom = false;
            }
            return;
        }
        float y = _cameraTrans.position.y;
        float back = y < _factors.minY ? _factors.minY - y : y > _factors.maxY ? _factors.maxY - y : 0f;
        if (back != 0f)
        {
            Zoom(Mathf.Abs(back) < 0.01f ? back : back * _factors.bounceZoomFactor);
        }
    }

    /// <summary>
    /// Places the camera at mainPos and turns it to the Euler angles given as lookAtPos (CameraTest passes the
    /// factor's rotateX and rotateY).
    /// </summary>
    public void InitCamera(Vector3 mainPos, Vector3 lookAtPos)
    {
        _cameraTrans.position = mainPos;
        _cameraTrans.eulerAngles = lookAtPos;
        UpdateCamera();
    }

    /// <summary>onMove gets the camera's position each time a drag, glide, zoom or bounce moves it.</summary>
    public void SetOnMoveCallback(Util.VoidDelegateXArgs onMove)
    {
        _onMove = onMove;
    }

    /// <summary>The base handler passes the finger's position, the object under it, the step and the phase.</summary>
    public override void OnFirstFingerDrag(Vector2 vec2, GameObject go, Vector2 deltaMove, int phase)
    {
        if (_factors == null || !_isMovementEnabled || !_isMovable)
        {
            return;
        }
        if (phase == (int)ContinuousGesturePhase.Started)
        {
            _isCameraAutoMove = false;
            _deltaMove = Vector2.zero;
        }
        else if (phase == (int)ContinuousGesturePhase.Updated)
        {
            if (deltaMove.magnitude < _factors.deltaThreshold)
            {
                return;
            }
            Vector2 step = Vector2.Lerp(deltaMove, _deltaMove, _factors.dragSmooth);
            _deltaMove = step * _factors.autoMoveFactor1;
            MoveByScreenDelta(step);
        }
        else if (phase == (int)ContinuousGesturePhase.Ended)
        {
            _isCameraAutoMove = _canAutoMove && _deltaMove.sqrMagnitude > _factors.autoMoveThreshold;
        }
    }

    /// <summary>The base handler passes the centre, the object under it, the change of the gap, the gap and the phase.</summary>
    public override void Pinch(Vector2 vec2, GameObject go, float delta, float gap, int phase)
    {
        bool canZoom = _factors != null && _isMovementEnabled && _isZoomable;
        if (phase == (int)ContinuousGesturePhase.Ended)
        {
            _isPinching = false;
            _isAutoZoom = canZoom && _zoomSpeed != 0f;
        }
        else if (canZoom && (phase == (int)ContinuousGesturePhase.Started || phase == (int)ContinuousGesturePhase.Updated))
        {
            _isPinching = true;
            _isAutoZoom = false;
            // Parting fingers bring the camera down.
            _zoomSpeed = Zoom(-delta * _factors.zoomFactor) * _factors.autoZoomFactor1;
        }
    }

    /// <summary>Drags without the bounds while set.</summary>
    public void SetDebugDrag(bool isDebugDrag)
    {
        _isDebugDrag = isDebugDrag;
    }

    /// <summary>
    /// Moves the camera over the ground by a step in viewport units along its right and its flattened forward;
    /// the step is scaled by the height and by the drag sensitivity for that height.
    /// </summary>
    public void DragCamera(Vector3 viewPortDir)
    {
        if (_factors == null)
        {
            return;
        }
        Vector3 right = _cameraTrans.right;
        Vector3 forward = Vector3.Cross(right, Vector3.up);
        float y = _cameraTrans.position.y;
        float sensitivity = Mathf.Lerp(_factors.dragMinSensitivity, _factors.dragMaxSensitivity, HeightRate());
        Vector3 move = (right * viewPortDir.x + forward * viewPortDir.y) * y * sensitivity * _factors.moveFactor;
        MoveTo(_cameraTrans.position + move);
    }

    public void SetMainData(MainCamFactor inData)
    {
        _factors = inData;
    }

    public MainCamFactor GetFactors()
    {
        return _factors;
    }

    /// <summary>Sets the field of view for the height and keeps the camera inside the bounds for the height.</summary>
    public void UpdateCamera()
    {
        if (_factors == null)
        {
            return;
        }
        float t = HeightRate();
        _mainCamera.fieldOfView = Mathf.Lerp(_factors.fieldOfViewForMinY, _factors.fieldOfViewForMaxY, t);
        if (_isDebugDrag)
        {
            return;
        }
        Vector3 pos = _cameraTrans.position;
        pos.x = Mathf.Clamp(pos.x, Mathf.Lerp(_factors.minXForMinY, _factors.minXForMaxY, t), Mathf.Lerp(_factors.maxXForMinY, _factors.maxXForMaxY, t));
        pos.z = Mathf.Clamp(pos.z, Mathf.Lerp(_factors.minZForMinY, _factors.minZForMaxY, t), Mathf.Lerp(_factors.maxZForMinY, _factors.maxZForMaxY, t));
        _cameraTrans.position = pos;
    }

    /// <summary>Allows or stops the glide after a drag.</summary>
    public void SetCameraAutoMove(bool isAuto)
    {
        _canAutoMove = isAuto;
        if (!isAuto)
        {
            _isCameraAutoMove = false;
        }
    }

    /// <summary>Starts or stops the glide now.</summary>
    public void SetIsCameraAutoMove(bool isAuto)
    {
        _isCameraAutoMove = isAuto;
    }

    public bool GetIsCameraAutoMove()
    {
        return _isCameraAutoMove;
    }

    public void SetIsCameraZoomable(bool isZoomable)
    {
        _isZoomable = isZoomable;
    }

    public void SetMovableCamera(bool sign)
    {
        _isMovable = sign;
    }

    /// <summary>Turns drag and pinch handling on or off together, stopping any glide.</summary>
    public void EnableCamMovement(bool isEnable)
    {
        _isMovementEnabled = isEnable;
        if (!isEnable)
        {
            _isCameraAutoMove = false;
            _isAutoZoom = false;
            _isPinching = false;
        }
    }

    // Where the height is between minY (0) and maxY (1), clamped.
    private float HeightRate()
    {
        return Mathf.InverseLerp(_factors.minY, _factors.maxY, _cameraTrans.position.y);
    }

    // The finger's step in pixels as a viewport step the other way, so the city follows the finger.
    private void MoveByScreenDelta(Vector2 delta)
    {
        DragCamera(new Vector3(-delta.x / Screen.width, -delta.y / Screen.height, 0));
    }

    // Changes the height by dy along the view direction, within the overshoot limits; returns the change made.
    private float Zoom(float dy)
    {
        Vector3 pos = _cameraTrans.position;
        float y = Mathf.Clamp(pos.y + dy, _factors.minY - _factors.bounceZoomYForMinY, _factors.maxY + _factors.bounceZoomYForMaxY);
        dy = y - pos.y;
        if (dy == 0f)
        {
            return 0f;
        }
        Vector3 forward = _cameraTrans.forward;
        MoveTo(Mathf.Abs(forward.y) < 0.0001f ? new Vector3(pos.x, y, pos.z) : pos + forward * (dy / forward.y));
        return dy;
    }

    private void MoveTo(Vector3 pos)
    {
        _cameraTrans.position = pos;
        UpdateCamera();
        if (_onMove != null)
        {
            _onMove(_cameraTrans.position);
        }
    }
}
