/*
 * Abstract base for projectile effects. Subclasses implement positioning, speed, finish detection
 * and immediate destruction. The base stores the pause flag, the completion callback and the
 * end-of-destroy action, and clones child objects through the resource manager. Pausing is passed
 * on to the Trajectory component of each object that a subclass lists in GetPauseObject.
 */
using UnityEngine;
using static Util;

public abstract class ProjectileBase : MonoBehaviour {

    //删除
    private UnityEngine.Events.UnityAction _endDestroy;
    //完成回调
    protected VoidDelegateXArgs _callBack;

	private bool _isPause;
	private bool _isEndChangeVisible = true;
	private bool _isEndDestroy = true;

	//完成
	public abstract bool IsFinished();

	public abstract void SetStartPosition(Vector3 start_pos);

	public abstract void SetEndPosition(Vector3 end_pos);

	public abstract void SetSpeed(float speed);

	//马上删除
	public abstract void Destroy();

	private void Start() {

	}

	private void Update() {

		if (IsPause())
		{
			return;
		}
	}

	/// <summary>
	/// Both enabling and disabling the component call Destroy, so spawned objects are released at
	/// those points, and a subclass Destroy must cope with nothing having been created yet.
	/// </summary>
	private void OnDisable()
	{
		this.Destroy();
	}
	private void OnEnable()
	{
		this.Destroy();
	}

	//是够开始击中
	public bool isHitPoint {
		get;set;
	}

	//击中次数
	public int hitPointCount{
		get;protected set;
	}

	//播放次数
	public int playTimes
    {
		set;get;
	}

	//多长时间发射
	public float interval{
		set;get;
	}


	//播放
	public void Play()
	{
	}

	protected void ProjectileGameObjectDestroy(GameObject go)
	{
		GameObject.Destroy(go);
	}

	//获取主轨迹对象
	public virtual GameObject GetMainObject()
	{
		return null;
	}

	//回调
	public VoidDelegateXArgs CallBack
	{
		set
		{
			_callBack = value;
		}
	}

	//结束回调
	public UnityEngine.Events.UnityAction EndDestroy
	{
		set
		{
			_endDestroy = value;
		}
	}

	/// <summary>
	/// Runs the action set through EndDestroy, if one is set; subclasses call this once their own
	/// teardown is complete.
	/// </summary>
	public virtual void StarDestroy()
	{
		//开始删除
		if (_endDestroy != null)
		{
			_endDestroy();
		}
	}

	protected GameObject ProjectileInstance(GameObject origin, Vector3 pos, Quaternion rot)
	{
		return ioo.resourceManager.CloneInternalPrefab(this.gameObject, origin, pos, rot);
	}

	protected bool IsPause()
	{
		return _isPause;
	}

	//设置暂停状态
	public void SetPauseState(bool state)
	{
		_isPause = state;

		// The flag is stored first in every case; a null list, null entries and objects without a
		// Trajectory are skipped.
		GameObject[] list = GetPauseObject();
		if (list != null)
		{
			foreach (GameObject go in list)
			{
				if (go != null)
				{
					Trajectory traj = go.GetComponent<Trajectory>();
					if (traj != null)
					{
						traj.SetPauseState(state);
					}
				}
			}
		}
	}
	protected virtual GameObject[] GetPauseObject()
	{
		return null;
	}

	//设置结束状态是否隐藏
	public void SetEndChangeState(bool state)
	{
		_isEndChangeVisible = state;
	}
	public bool IsEndChangeVisible
	{
		get
		{
			return _isEndChangeVisible;
		}
	}

	public bool IsEndDestroy
	{
		get
		{
			return _isEndDestroy;
		}

	}
	public void SetEndDestroyState(bool state)
	{
		_isEndDestroy = state;
	}
}
