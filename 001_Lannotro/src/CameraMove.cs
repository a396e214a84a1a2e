/*
 * Animates a camera from fromCamera's pose to a target pose over duation seconds, lerping
 * position, rotation and field of view, then calls finished. The target is toCamera's own pose, or
 * else values from an earlier SetTargetCamera call. If neither is set, the move ends at once. With
 * no toCamera, fromCamera itself is animated. MoveEnd clears toCamera and the target, so both must
 * be set again before each StartMove.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraMove : MonoBehaviour {
	public float duation = 1;
	public Camera toCamera;
	public Camera fromCamera;
	public UnityEngine.Events.UnityAction finished;
	public bool isReset;

	Quaternion targetRot;
	Vector3 targetPos;
	/// <summary>
	/// -1 means no explicit target, and CheckTarget treats any other value as one.
	/// </summary>
	float targetFiledView = -1;

	Quaternion fromRot;
	Vector3 fromPos;
	float fromFiledView;

	private bool isStart;
	private float nowTime;
	private float speed = 1;

	public void Init() {
		isStart = false;
		toCamera = null;
		targetFiledView = -1;
	}

	public void StartMove() {
		if(fromCamera==null) {
			Debugger.LogWarning("fromCamera == null");
			if (finished != null)
				finished();
			return;
		}
		isStart = true;
		nowTime = 0;
		SaveFromCamera();

		if(CheckTarget() == false) {
			MoveEnd();
			return;
		}

		// ChangeCamera must come after CheckTarget has copied toCamera's pose as the target,
		// because it snaps toCamera onto the source pose where the lerp starts.
		ChangeCamera();
		SetCameraState(false);
	}

	public void SetTargetCamera(Camera targetCamera) {
		Debug.Assert(targetCamera != null, "targetCamera为空");
		targetRot = targetCamera.transform.rotation;
		targetPos = targetCamera.transform.position;
		targetFiledView = targetCamera.fieldOfView;
	}

	public void SetTargetCamera(Vector3 pos, Quaternion rot, float filedView) {
		targetPos = pos;
		targetRot = rot;
		targetFiledView = filedView;
	}

	private void Update() {
		if (toCamera == null || fromCamera == null || isStart == false)
			return;
		nowTime += Time.deltaTime;
		ChangeSpeed();
		DoMove();

		if(nowTime >= duation) {
			MoveEnd();
		}
	}

	private bool CheckTarget() {
		if(toCamera) {
			SetTargetCamera(toCamera);
			return true;
		}

		if(targetFiledView != -1) {
			return true;
		}
		return false;
	}

	private void DoMove() {
		toCamera.transform.position = Vector3.Lerp(fromPos, targetPos, speed);
		toCamera.transform.rotation = Quaternion.Lerp(fromRot, targetRot, speed);
		toCamera.fieldOfView = Mathf.Lerp(fromFiledView, targetFiledView, speed);
	}

	private void ChangeSpeed() {
		// Fraction of the move elapsed, e.g. 0.5 s into a 2 s move gives 0.25. The Lerp calls
		// clamp anything above 1.
		speed = nowTime / duation;
	}

	private void MoveEnd() {
		isStart = false;
		nowTime =0;

		// Re-enables fromCamera and disables toCamera, unless toCamera is fromCamera itself.
		if (isReset == true) {
			SetCameraState(true);
		}
		Init();

		if (finished != null)
			finished();
	}

	private void SaveFromCamera() {
		fromRot = fromCamera.transform.rotation;
		fromPos = fromCamera.transform.position;
		fromFiledView = fromCamera.fieldOfView;
	}

	private void ChangeCamera() {
		if (toCamera == null)
			toCamera = fromCamera;
		toCamera.transform.position = fromPos;
		toCamera.transform.rotation = fromRot;
		toCamera.fieldOfView = fromFiledView;
	}

	private void SetCameraState(bool isEnd) {
		fromCamera.enabled = isEnd;
		if (toCamera != null)
			toCamera.enabled = !isEnd || toCamera == fromCamera;
	}


}
