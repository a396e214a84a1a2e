using UnityEngine;

/// <summary>
/// The exploration camera. It keeps an offset to its target (the player) and follows it smoothly, glides to a
/// point or jumps to an object, is dragged by one finger (which stops the follow) and glides on after the drag,
/// and can blend to a set pose. The camera stays inside the factor's X/Z bounds. Like CamCtrlBase, its owner
/// calls Update and hands it the gestures.
/// </summary>
public class ExploreCamControl : CamCtrlBase
{
    private ExploreCamFactor _factors;
    private Transform _target;
    private Vector3 _targetPos;
    private Vector3 _disCamToTarget;
    private Vector3 _velocity;
    private bool _isFollow;
    private bool _canFollow = true;
    private bool _isMoveToPos;
    private bool _enableDrag = true;
    private bool _enableDragCam = true;
    private bool _isCameraAutoMove;
    // Last drag step in pixels, the start speed of the glide.
    private Vector2 _deltaMove;

    // The blend to a set pose (SetCameraTransTarget).
    private bool _isTransCamToTarget;
    private Vector3 _transStartPos;
    private Quaternion _transStartRot;
    private float _transStartFov;
    private Vector3 _transTargetPos;
    private Quaternion _transTargetRot;
    private float _transTargetFov;
    private float _transDuration;
    private float _transTime;

    public ExploreCamControl(Camera mainCamera) : base(mainCamera)
    {
    }

    /// <summary>Places the camera at pos turned to the Euler angles rot; its offset to the target is pos - playerPos.</summary>
    public void InitCamera(Vector3 pos, Vector3 rot, Vector3 playerPos)
    {
        _cameraTrans.position = pos;
        _cameraTrans.eulerAngles = rot;
        _disCamToTarget = pos - playerPos;
        if (_factors != null)
        {
            _mainCamera.fieldOfView = _factors.fieldOfView;
        }
    }

    public void SetExploreData(ExploreCamFactor inData)
    {
        _factors = inData;
    }

    public ExploreCamFactor GetFactors()
    {
        return _factors;
    }

    public override void Update()
    {
        base.Update();
        if (_factors == null || !_updateAutoCamera)
        {
            return;
        }
        if (_isTransCamToTarget)
        {
            UpdateCameraTransToTarget();
            return;
        }
        if (_isCameraAutoMove)
        {
            CameraAutoMove();
        }
        if (_isMoveToPos)
        {
            Vector3 to = CameraMoveToTargetPos(_targetPos);
            if ((to - _cameraTrans.position).sqrMagnitude < 0.0001f)
            {
                _cameraTrans.position = to;
                _isMoveToPos = false;
            }
        }
        else if (_isFollow && _canFollow)
        {
            CameraFollowTarget();
        }
    }

    /// <summary>One smooth step of the camera toward the view of tarPos; returns where that view puts the camera.</summary>
    public Vector3 CameraMoveToTargetPos(Vector3 tarPos)
    {
        Vector3 to = Clamp(tarPos + _disCamToTarget);
        _cameraTrans.position = Clamp(Vector3.SmoothDamp(_cameraTrans.position, to, ref _velocity, _factors.smoothTime));
        return to;
    }

    /// <summary>One step of the blend to the pose set by SetCameraTransTarget; it ends at the pose.</summary>
    public void UpdateCameraTransToTarget()
    {
        if (!_isTransCamToTarget)
        {
            return;
        }
        _transTime += Time.deltaTime;
        float t = _transDuration > 0f ? Mathf.Clamp01(_transTime / _transDuration) : 1f;
        _cameraTrans.position = Vector3.Lerp(_transStartPos, _transTargetPos, t);
        _cameraTrans.rotation = Quaternion.Slerp(_transStartRot, _transTargetRot, t);
        _mainCamera.fieldOfView = Mathf.Lerp(_transStartFov, _transTargetFov, t);
        if (t >= 1f)
        {
            _isTransCamToTarget = false;
        }
    }

    /// <summary>Sets the pose to blend to: position, Euler angles, field of view, and the time the blend takes.</summary>
    public void SetCameraTransTarget(Vector3 targetPos, Vector3 targetRot, float fieldOfView, float duration)
    {
        _transTargetPos = targetPos;
        _transTargetRot = Quaternion.Euler(targetRot);
        _transTargetFov = fieldOfView;
        _transDuration = duration;
    }

    public void SetIsTransCamToTarget(bool b)
    {
        _isTransCamToTarget = b;
    }

    /// <summary>Starts the blend over from startPos, with the camera's present rotation and field of view.</summary>
    public void SetTransCamPosStart(Vector3 startPos)
    {
        _transStartPos = startPos;
        _transStartRot = _cameraTrans.rotation;
        _transStartFov = _mainCamera.fieldOfView;
        _transTime = 0f;
    }

    /// <summary>Puts the camera at camMoveToPos, inside the bounds, unless dragging the camera is off.</summary>
    public void DragCamera(Vector3 camMoveToPos)
    {
        if (!_enableDragCam)
        {
            return;
        }
        _cameraTrans.position = Clamp(camMoveToPos);
    }

    /// <summary>One smooth step of the camera toward the target's view.</summary>
    public void CameraFollowTarget()
    {
        if (_target)
        {
            _cameraTrans.position = Clamp(Vector3.SmoothDamp(_cameraTrans.position, _target.position + _disCamToTarget, ref _velocity, _factors.smoothTime));
        }
    }

    /// <summary>Allows or forbids following the target.</summary>
    public void EnableCamFollowTarget(bool isEnable)
    {
        _canFollow = isEnable;
    }

    /// <summary>Turns the handling of drag gestures on or off.</summary>
    public void EnableDrag(bool enable)
    {
        _enableDrag = enable;
    }

    /// <summary>Turns moving the camera by DragCamera on or off.</summary>
    public void EnableDragCam(bool enable)
    {
        _enableDragCam = enable;
    }

    /// <summary>
    /// The base handler passes the finger's position, the object under it, the step and the phase. A drag stops the
    /// follow and moves the camera against the finger; after it the camera glides on.
    /// </summary>
    public override void OnFirstFingerDrag(Vector2 vec2, GameObject go, Vector2 deltaMove, int phase)
    {
        if (_factors == null || !_enableDrag)
        {
            return;
        }
        if (phase == (int)ContinuousGesturePhase.Started)
        {
            _isFollow = false;
            _isMoveToPos = false;
            _isCameraAutoMove = false;
            _deltaMove = Vector2.zero;
        }
        else if (phase == (int)ContinuousGesturePhase.Updated)
        {
            _deltaMove = deltaMove * _factors.autoMoveFactor2;
            MoveCamera(deltaMove);
        }
        else if (phase == (int)ContinuousGesturePhase.Ended)
        {
            _isCameraAutoMove = true;
        }
    }

    /// <summary>Starts or stops following the target.</summary>
    public void SetCameraFollow(bool setFollow)
    {
        _isFollow = setFollow;
        if (setFollow)
        {
            _isMoveToPos = false;
        }
    }

    public bool GetIsTransCamToTarget()
    {
        return _isTransCamToTarget;
    }

    /// <summary>Makes transTarget the target and starts following it.</summary>
    public override void SetTargetAndStartMove(Transform transTarget)
    {
        _target = transTarget;
        SetCameraFollow(true);
    }

    /// <summary>Starts a smooth move of the camera to the view of tarPos; it stops there.</summary>
    public void SetTargetPosAndStartMove(Vector3 tarPos)
    {
        _targetPos = tarPos;
        _isMoveToPos = true;
        _isFollow = false;
    }

    /// <summary>Puts the camera at once on the view of targetTransform.</summary>
    public void CameraJumpToObject(Transform targetTransform)
    {
        _velocity = Vector3.zero;
        _cameraTrans.position = Clamp(targetTransform.position + _disCamToTarget);
    }

    /// <summary>Turns the player to its default Euler angles.</summary>
    public void SetPlayerDefaultRot(Vector3 inDefaultRot)
    {
        if (_player)
        {
            _player.transform.eulerAngles = inDefaultRot;
        }
    }

    /// <summary>Sets the camera's offset to its target.</summary>
    public void UpdateDisCamToTarget(Vector3 disCamToTarget)
    {
        _disCamToTarget = disCamToTarget;
    }

    private Vector3 Clamp(Vector3 pos)
    {
        pos.x = Mathf.Clamp(pos.x, _factors.minX, _factors.maxX);
        pos.z = Mathf.Clamp(pos.z, _factors.minZ, _factors.maxZ);
        return pos;
    }

    // Against the finger over the flat ground, scaled by the frame time and the drag factors.
    private void MoveCamera(Vector2 deltaMove)
    {
        Vector3 right = _cameraTrans.right;
        Vector3 forward = Vector3.Cross(right, Vector3.up);
        Vector3 delta = -((right * deltaMove.x + forward * deltaMove.y) * Time.deltaTime * _factors.dragSensitivity * _factors.moveFactor);
        DragCamera(_cameraTrans.position + delta);
    }

    // Each frame keeps autoMoveFactor2 of the speed, scaled by autoMoveFactor1, until it falls under 0.5 squared.
    private void CameraAutoMove()
    {
        _deltaMove *= _factors.autoMoveFactor2;
        MoveCamera(_deltaMove * _factors.autoMoveFactor1);
        if (_deltaMove.sqrMagnitude <= 0.5f)
        {
            _deltaMove = Vector2.zero;
            _isCameraAutoMove = false;
        }
    }
}
