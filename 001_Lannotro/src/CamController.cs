/*
 * Drives a player and the main camera from touch gestures. Awake adds gesture recognizers and a
 * NavMeshAgent to this object, then finds or creates the main camera and places it at an angled
 * offset from the player. A tap sends the agent to the point under the finger. A one-finger drag
 * pans the camera and, once released, lets it glide with a decaying velocity. Each frame Update
 * runs that glide, sets the animator state and eases the camera toward the player plus the stored
 * offset.
 */
using UnityEngine;
using UnityEngine.AI;
 
public class CamController : MonoBehaviour
{
    private const float defaultRotX = 35f;
    private const float defaultRotY = 0f;
    private const float defaultRotZ = 0f;
    private const float defaultX = 0f;
    private const float defaultY = 20f;
    private const float defaultZ = -40f;
    private const float distance = 35f;
    private const float fieldOfView = 40f;
    private const float dragSensitivity = 1.5f;
    private const float dragMinSensitivity = 5.5f;
    private const float dragMaxSensitivity = 6.5f;
    private const float moveFactor = 0.4f;
    private const float autoMoveFactor1 = 1f;
    private const float autoMoveFactor2 = 0.85f;
    private const float smoothTime = 0.05f;
    private const float kStationaryTurnSpeed = 180f;
    private const float kMovingTurnSpeed = 360f;

    public bool isFollowTarget = true;

    private Vector2 _deltaMove = Vector2.zero;

    /// <summary>
    /// Camera position minus player position. Awake replaces this starting value with the measured
    /// offset, and CameraFollowTarget keeps the camera at player plus this.
    /// </summary>
    private Vector3 _disCamAndTarget = new Vector3(0, 40, -40);
    private bool _isCameraAutoMove = false;

    private NavMeshAgent _playerNavAgent;
    private Animator _animator;

    private DragRecognizer dragRecognizer;
    private PinchRecognizer pinchRecognizer;
    private TapRecognizer tapRecognizer;
    private Camera _mainCamera;

    private GameObject cameraGo;

    private void Awake()
    {
        var fingers =gameObject.AddComponent<FingerGestures>();

        dragRecognizer = gameObject.AddComponent<DragRecognizer>();
        dragRecognizer.enabled = true;
        dragRecognizer.IsExclusive = true;
        dragRecognizer.MoveTolerance = 0;
        dragRecognizer.OnGesture += FirstFingerDragEventHandler;

        pinchRecognizer = gameObject.AddComponent<PinchRecognizer>();
        pinchRecognizer.enabled = true;
        pinchRecognizer.MinDistance = 0;
        pinchRecognizer.MinDOT = 0;
        pinchRecognizer.OnGesture += PinchEventHandler;

        tapRecognizer = gameObject.AddComponent<TapRecognizer>();
        tapRecognizer.enabled = true;
        tapRecognizer.OnGesture += TapEventHandler;

        // The agent is added to this same object, so this component sits on the player whose
        // movement it controls.
        _playerNavAgent = gameObject.AddComponent<NavMeshAgent>();
        _playerNavAgent.updateRotation = true;
        _playerNavAgent.updatePosition = true;
        _playerNavAgent.speed = 8.0f;
        _playerNavAgent.acceleration = 500.0f;
        _playerNavAgent.angularSpeed = 3600.0f;
        _playerNavAgent.avoidancePriority = 0;

        // An Animator must already be on this object, since its "state" parameter is set straight
        // away.
        _animator = gameObject.GetComponent<Animator>();
        _animator.SetInteger("state", 0);

        // With no camera tagged MainCamera, one is created and tagged so later Camera.main lookups
        // find it.
        if (Camera.main == null)
        {
            cameraGo = new GameObject("MainCamera");
            _mainCamera = cameraGo.AddComponent<Camera>();
            _mainCamera.tag = "MainCamera";
        }
        else _mainCamera = Camera.main;

        // Places the camera on a circle of radius distance at the default pitch: 35·sin 35° ≈ 20.1
        // up and −35·cos 35° ≈ −28.7 along z, about 20 units above and 29 behind the player.
        var distanToTarget = distance;
        var angle = (float)(defaultRotX * (Mathf.PI / 180));
        var x = distanToTarget * Mathf.Sin(angle);
        var z = -distanToTarget * Mathf.Cos(angle);

        var pos = transform.position;

        _mainCamera.transform.localPosition = new Vector3(pos.x, x + pos.y, z + pos.z);
        _disCamAndTarget = _mainCamera.transform.position - transform.position;

        _mainCamera.fieldOfView = fieldOfView;
        _mainCamera.transform.localEulerAngles = new Vector3(defaultRotX, defaultRotY, defaultRotZ);
        // LookAt replaces the rotation just set and aims the camera at the player's pivot.
        _mainCamera.transform.LookAt(gameObject.transform);
    }

    private void Update()
    {
        // The glide runs before following, so in the same frame the follow step then eases the
        // camera toward player plus offset.
        UpdateAutoCamera();

        if (gameObject)
        {
            CheckAnimation();
        }

        CameraFollowTarget();
    }

    private void CheckAnimation() {
        // Within stopping distance means idle: state 0 while standing, state 1 while walking.
        if (!_playerNavAgent.pathPending && _playerNavAgent.remainingDistance <= _playerNavAgent.stoppingDistance) {
            _animator.SetInteger("state", 0);
        } else {
            _animator.SetInteger("state", 1);
        }
    }

    private void UpdateAutoCamera() {
        if (_isCameraAutoMove) {
            CameraAutoMove();
        }
    }

    private void TapEventHandler(TapGesture gesture)
    {
        // The screen point becomes a ray into the scene. The point where it hits a collider
        // becomes the agent's destination, and a tap that hits nothing is ignored.
        Ray ray = _mainCamera.ScreenPointToRay(new Vector3(gesture.Position.x, gesture.Position.y, 0));
        RaycastHit hit;
        bool isCollider = Physics.Raycast(ray, out hit);

        if (gameObject && isCollider) {
            _playerNavAgent.SetDestination(hit.point);
        }
    }

    private void PinchEventHandler(PinchGesture gesture)
    {
    }

    private void FirstFingerDragEventHandler(DragGesture gesture)
    {
        // Ended starts the glide from the velocity last kept by DragCamera, and Updated pans
        // directly. Other phases do nothing.
        if (gesture.Phase == ContinuousGesturePhase.Ended) {
            _isCameraAutoMove = true;
        } else if (gesture.Phase == ContinuousGesturePhase.Updated) {
            DragCamera(gesture.DeltaMove);
        }
    }

    private void DragCamera(Vector2 deltaMove) {
        // Keeps 0.85 of this frame's finger delta as the glide's starting velocity, while the
        // camera moves by the full delta now.
        _deltaMove = deltaMove * autoMoveFactor2;
        MoveCamera(deltaMove);
    }

    private void MoveCamera(Vector2 deltaMove) {
        Vector3 cameraRight = _mainCamera.transform.right;
        // Crossing right with world up gives a level forward direction, e.g. right (1,0,0) yields
        // (0,0,1), so panning never changes height.
        Vector3 cameraForward = Vector3.Cross(cameraRight, Vector3.up);
        // Negated so the scene follows the finger, and scaled by 1.5 · 0.4, i.e. 0.6 · deltaTime
        // per pixel dragged.
        var delta = -((cameraRight * deltaMove.x + cameraForward * deltaMove.y) * Time.deltaTime * dragSensitivity * moveFactor);
        var pos = _mainCamera.transform.position + delta;
        _mainCamera.transform.position = pos;
    }

    private void CameraAutoMove() {
        if (_deltaMove == Vector2.zero) {
            _isCameraAutoMove = false;
            return;
        }

        // The velocity decays by 0.85 before each move. A stored 8.5 moves 7.2, then 6.1 and so
        // on, stopping once the squared length is 0.5 or less (length about 0.71), about 16 frames
        // later.
        _deltaMove = _deltaMove * autoMoveFactor2;
        MoveCamera(_deltaMove);

        if (_deltaMove.SqrMagnitude() <= 0.5f) {
            _deltaMove = Vector2.zero;
            _isCameraAutoMove = false;
        }
    }

    private void CameraFollowTarget() {
        if (isFollowTarget) {
            Vector3 targetPos = gameObject.transform.position;
            Vector3 _nowPos = _mainCamera.transform.position;
            Vector3 velocity = new Vector3(0, 0, 0);
            // SmoothDamp eases from the current position toward player plus _disCamAndTarget over
            // about smoothTime, with velocity starting from zero on every call.
            var newPos = Vector3.SmoothDamp(_nowPos, targetPos + _disCamAndTarget, ref velocity, smoothTime);
            _mainCamera.transform.position = newPos;
        }
    }
}
