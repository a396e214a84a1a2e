/*
 * Moves one projectile from a start point to a target point with a ScaleTrajectory, in the same
 * lifecycle as ProjectileParabola. SetEndPosition spawns or reuses the flying object and an
 * optional stretched head object, then hands the start and target to the trajectory. Update
 * watches the trajectory to show the hit effect at the target and to fire the completion callback
 * once. Destroy removes everything at once, and StarDestroy lets the trajectory tear down first.
 * The moment of the hit is stamped with Time.time.
 */
using UnityEngine;
using static Util;

public class ProjectileScaleTrajectory : ProjectileBase
{
	public GameObject _flyingPrefab;
	public GameObject _hitPrefab;

	protected GameObject _flyingObject;
	protected GameObject _hitObject;

	//载具预制
	public GameObject _headPrefab;
	protected GameObject _headObject;

	protected ScaleTrajectory _parabolaControl;

	protected float _hitStartTime = 0;

	protected const float kHitShowTime = 1f;

	protected const float kWaitForCalTime = 0.07f;

	//开始位置
	protected Vector3 _startPos = new Vector3(0, 0, 0);
	//结束位置
	protected Vector3 _endPos = new Vector3(0, 0, 0);
	//轨迹是否结束

	protected bool _isTrajectoryFinishedLastFrame = true;
	protected bool _isTrajectoryFinished = true;
	/// <summary>
	/// Starts true; SetEndPosition clears it, and Update sets it again once the trajectory stops.
	/// </summary>
	protected bool _isFinished = true;

	private void Start()
	{
	}

	private void Update()
	{
		if (IsPause())
		{
			return;
		}

		if (_parabolaControl != null)
		{
			_isTrajectoryFinished = !_parabolaControl.isRunning;//判断是否播放完毕
			//这里的作用是播放完毕刚开始的 那一刻 播放结束后为了展示特效
			if (_isTrajectoryFinishedLastFrame == false && _isTrajectoryFinished == true)
			{
				// Reached only on the frame the trajectory goes from running to stopped, so the
				// hit effect is spawned or reactivated once per flight.
				_hitStartTime = Time.time;

				if (_hitPrefab != null)
				{
					if (_hitObject == null)
					{
						_hitObject = ProjectileInstance(_hitPrefab, _endPos, Quaternion.identity);
					}
					else
					{
						if (!_hitObject.activeSelf)
						{
							_hitObject.SetActive(true);
						}
					}
				}
			}

			//保存上一帧的状态
			_isTrajectoryFinishedLastFrame = _isTrajectoryFinished;

			if (_isTrajectoryFinished && !_isFinished)
			{
				isHitPoint = true;
			}

			if (_isTrajectoryFinished && !_isFinished)
			{
				// Setting the flag before the call makes the callback fire once per
				// SetEndPosition.
				_isFinished = true;
				if (_callBack != null)
				{
					_callBack();
				}
			}
		}
	}

	public override bool IsFinished()
	{
		return _isFinished;
	}

	public override void SetStartPosition(Vector3 start_pos)
	{
        _startPos = start_pos;
	}
	public override void SetEndPosition(Vector3 end_pos)
	{
		_endPos = end_pos;

		if (_startPos == end_pos)
		{
			// Equal start and end points are nudged 0.1 along x, so the trajectory receives two
			// distinct points.
			_endPos = _endPos + new Vector3(0.1f, 0f, 0f);
		}

		if (_flyingPrefab != null)
		{
			Vector3 pos = new Vector3(0f, -100f, 0f);
			if (_flyingObject == null)
			{
				_flyingObject = ProjectileInstance(_flyingPrefab, pos, Quaternion.identity);
				_parabolaControl = _flyingObject.GetComponent<ScaleTrajectory>();
			}
			else
			{
				if (!_flyingObject.activeSelf)
				{
					_flyingObject.SetActive(true);
				}
				// After StarDestroy clears the reference, a later SetEndPosition fetches the
				// ScaleTrajectory again from the reused flying object.
				if (_parabolaControl == null)
				{
					_parabolaControl = _flyingObject.GetComponent<ScaleTrajectory>();
				}
			}
		}

		if (_headPrefab != null)
		{
			Vector3 dirVector = end_pos - _startPos;
			float distance = dirVector.magnitude;
			Vector3 dir = dirVector.normalized;
			if (_headObject == null)
			{
				_headObject = ProjectileInstance(_headPrefab, _startPos, Quaternion.LookRotation(dir));
			}
			else
			{
				_headObject.transform.position = _startPos;
			}
            // Example: start (1,0,0) and end (1,0,2) give a distance of 2, so the head is
            // stretched to 2 along its local z and faced toward the end.
            _headObject.transform.localScale = new Vector3(1f, 1f, distance);
            _headObject.transform.forward = (end_pos - _startPos).normalized;
            _headObject.SetActive(true);
		}

		bool isNew = false;
		// When no flying object supplied a trajectory, the component on this object is used, and
		// only this fallback calls Init here.
		if (_parabolaControl == null)
		{
			_parabolaControl = this.transform.GetComponent<ScaleTrajectory>();
			isNew = true;
		}
        _parabolaControl.startPosition = _startPos;
        _parabolaControl.targetPosition = _endPos;
        if (isNew)
        {
			_parabolaControl.Init();
        }

		_isFinished = false;
		isHitPoint = false;
	}
    public override void SetSpeed(float speed)
    {
        if (_parabolaControl != null)
        {
            _parabolaControl.horizontalSpeed = speed;
        }
    }

	public override void Destroy()
	{
		_parabolaControl = null;
		if (_flyingObject != null)
		{
			ProjectileGameObjectDestroy(_flyingObject);
			_flyingObject = null;
		}

		if (_hitObject != null)
		{
			ProjectileGameObjectDestroy(_hitObject);
			_hitObject = null;
		}

		if (_headObject != null)
		{
			ProjectileGameObjectDestroy(_headObject);
			_headObject = null;
		}
		_isFinished = true;
	}

	public override void StarDestroy()
	{
		if (_flyingObject != null)
		{
			_flyingObject.SetActive(false);
		}

		// Runs when the trajectory finishes its own destroy; only then is the projectile marked
		// finished and the EndDestroy action run.
		VoidDelegateXArgs a = (args) =>
		{
			//记得要更新结束状态
			_isFinished = true;

			base.StarDestroy();
		};

		if (_parabolaControl != null)
		{
			//立刻删除轨迹
			_parabolaControl.CallBack = a;

			//执行删除动作
			_parabolaControl.StarDestroy();
			// Dropping the reference stops Update from polling the trajectory until SetEndPosition
			// fetches it again.
			_parabolaControl = null;
		}
		else
		{
			//继续执行删除
			base.StarDestroy();
		}
	}

	public override GameObject GetMainObject()
	{
		return _flyingObject;
	}

	protected override GameObject[] GetPauseObject()
	{
		// The head object is not listed, so pausing leaves it running; null slots are skipped by
		// SetPauseState.
		GameObject[] list = new GameObject[2];
		list[0] = _flyingObject;
		list[1] = _hitObject;
		return list;
	}
}
