/*
 * Base for camera-and-player controllers that some other object holds and drives, since this class
 * is not a component. The owner passes the camera to the constructor and calls SetPlayer. It also
 * subscribes the three public gesture handlers to recognizers and calls Update or FixedUpdate
 * itself. The handlers turn each gesture into plain values for the virtual Tap, Pinch and
 * OnFirstFingerDrag hooks, which are empty here. A tap also sends the player's NavMeshAgent to the
 * ray hit point. Until a player is set, the animation check and the tap move are skipped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class CamCtrlBase
{
    protected Hashtable _hashtableData;

    protected Camera _mainCamera;
    protected GameObject _player;
    protected Animator _animator;
    protected NavMeshAgent _playerNavAgent;
    protected Transform _cameraTrans;
    protected bool _updateAutoCamera = true;

    public CamCtrlBase(Camera mainCamera)
    {
        _mainCamera = mainCamera;
        _cameraTrans = mainCamera.transform;
    }

    /// <summary>
    /// Moves the player to the world origin and adds a NavMeshAgent with fixed speed and turning
    /// settings. An Animator must already be on the player.
    /// </summary>
    public virtual void SetPlayer(GameObject player)
    {
        _player = player;
        _animator = player.GetComponent<Animator>();
        _animator.SetInteger("state", 0);
        _player.transform.position = new Vector3(0, 0, 0);
        _playerNavAgent = player.AddComponent<NavMeshAgent>();
        _playerNavAgent.updateRotation = true;
        _playerNavAgent.updatePosition = true;
        _playerNavAgent.speed = 8.0f;
        _playerNavAgent.acceleration = 500.0f;
        _playerNavAgent.angularSpeed = 3600.0f;
        _playerNavAgent.avoidancePriority = 0;
    }

    public virtual void SetHashtable(Hashtable hashtableData)
    {
        _hashtableData = hashtableData;
    }

    public virtual void SetDataByHashtable(Hashtable hashtableData)
    {
        
    }

    /// <summary>
    /// Update and FixedUpdate both refresh the idle/walk animator state, so the owner may call
    /// either one.
    /// </summary>
    public virtual void Update()
    {
        if (_player)
        {
            CheckAnimation();
        }
    }

    public virtual void FixedUpdate()
    {
        if (_player)
        {
            CheckAnimation();
        }
    }

    public virtual void Tap(Vector2 vec2, GameObject go)
    {
    }

    public virtual void Pinch(Vector2 vec2, GameObject go, float delta, float gap, int phase)
    {
    }

    public virtual void OnFirstFingerDrag(Vector2 vec2, GameObject go, Vector2 deltaMove, int phase)
    {
    }

    public void TapEventHandler(TapGesture gesture)
    {
        // The subclass hook runs first, with the raw screen position and the gesture's selected
        // object, before the player is moved.
        Tap(gesture.Position, gesture.Selection);

        Ray ray = _mainCamera.ScreenPointToRay(new Vector3(gesture.Position.x, gesture.Position.y, 0));
        RaycastHit hit;
        bool isCollider = Physics.Raycast(ray, out hit);

        if (_player && isCollider)
        {
            _playerNavAgent.SetDestination(hit.point);
        }
    }

    public void PinchEventHandler(PinchGesture gesture)
    {
        Pinch(gesture.Position, gesture.Selection, gesture.Delta, gesture.Gap, (int) gesture.Phase);
    }

    public void FirstFingerDragEventHandler(DragGesture gesture)
    {
        OnFirstFingerDrag(gesture.Position, gesture.Selection, gesture.DeltaMove, (int) gesture.Phase);
    }

    private void CheckAnimation()
    {
        // 0 when the path is settled and the agent is within stopping distance. 1 while a path is
        // pending or still being walked.
        if (!_playerNavAgent.pathPending && _playerNavAgent.remainingDistance <= _playerNavAgent.stoppingDistance)
        {
            _animator.SetInteger("state", 0);
        }
        else
        {
            _animator.SetInteger("state", 1);
        }
    }

    public virtual void SetTargetAndStartMove(Transform trans)
    {
    }

    public virtual void EnableUpdataAutoCamera(bool isEnable)
    {
        // Stored for subclasses to consult.
        _updateAutoCamera = isEnable;
    }
}
