using UnityEngine;

/// <summary>
/// Beam from the start to the end point. Each SetEndPosition stretches the laser object along its z
/// axis from the start to the end (its LaserBodyAnimation gets the length) and puts the hit object
/// at the end. The beam never ends by itself: the effect that owns it hits on its own beat and
/// destroys it. attackFollowTarget tells LaserEffect to keep the attacker turned to the target.
/// </summary>
public class ProjectileLaser : ProjectileBase
{
	public GameObject _laserPrefab;
	public GameObject _hitPrefab;
	public bool attackFollowTarget = true;

	protected GameObject _laserObject;
	protected GameObject _hitObject;

	protected Vector3 _startPos = Vector3.zero;
	protected Vector3 _endPos = Vector3.zero;
	protected bool _isFinished = true;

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
		Vector3 dir = _endPos - _startPos;
		float distance = dir.magnitude;

		if (_laserPrefab != null)
		{
			if (_laserObject == null)
			{
				_laserObject = ProjectileInstance(_laserPrefab, _startPos, Quaternion.identity);
			}
			_laserObject.transform.position = _startPos;
			if (distance > 0)
			{
				_laserObject.transform.forward = dir / distance;
			}
			_laserObject.transform.localScale = new Vector3(1f, 1f, distance);
			LaserBodyAnimation body = _laserObject.GetComponentInChildren<LaserBodyAnimation>();
			if (body != null)
			{
				body.SetLaserLength(distance);
			}
		}

		if (_hitPrefab != null)
		{
			if (_hitObject == null)
			{
				_hitObject = ProjectileInstance(_hitPrefab, _endPos, Quaternion.identity);
			}
			_hitObject.transform.position = _endPos;
		}

		_isFinished = false;
		isHitPoint = true;
	}

	public override void SetSpeed(float speed)
	{
	}

	public override void Destroy()
	{
		if (_laserObject != null)
		{
			ProjectileGameObjectDestroy(_laserObject);
			_laserObject = null;
		}

		if (_hitObject != null)
		{
			ProjectileGameObjectDestroy(_hitObject);
			_hitObject = null;
		}
		_isFinished = true;
	}

	public override GameObject GetMainObject()
	{
		return _laserObject;
	}
}
