/*
 * Bobs a transform in a repeating triangle wave over the y read in Awake: each _runTime cycle
 * rises linearly to _height and falls back, offset by 0.1. With defaults, y is base+0.1 at 0 s,
 * base+0.4 at 0.6 s and base+0.1 at 1.2 s.
 */
using UnityEngine;

public class BuildingFlow : MonoBehaviour
{

	[SerializeField]
	private float _runTime = 1.2f;
	[SerializeField]
	private float _height = 0.3f;

	private float _curTime = 0;
	private bool _isStop = false;
	private float _orgHeight = 0;

	private const float _DefaultHeight = 0.1f;

	void Awake()
	{
		_orgHeight = transform.position.y;
	}

	private void Init()
	{
		_isStop = false;
		_curTime  = 0;
	}

	void Update()
	{
		if (_isStop || _height == 0 || _runTime == 0) return ;
		if (_curTime >= _runTime)
		{
			Init ();
		}
		_curTime += Time.deltaTime;
		float curFlowY = 0;
		if (_curTime > _runTime/2)
		{
			curFlowY = -((_curTime- _runTime ) / _runTime * 2f) * _height;
		}
		else
		{
			curFlowY =  _curTime / _runTime * 2f * _height;;
		}
		transform.position = new Vector3(transform.position.x,_orgHeight + _DefaultHeight + curFlowY,transform.position.z);
	}

	public void Replay()
	{
		Init ();
	}

	public bool IsPlaying()
	{
		return !_isStop;
	}

	public void Stop()
	{
		// Returns to the base height itself, without the 0.1 lift used while playing.
		_isStop = true;
		transform.position = new Vector3(transform.position.x,_orgHeight,transform.position.z);
	}

}
