/*
 * Plays the CameraConData list in order through a CameraMove added in Awake, whose finished
 * callback is MoveFinished. PlayerAll starts at entry 0 and, with onlyOneCamera, first disables
 * every listed camera. Each finish advances to the next entry that has both cameras. That entry
 * starts at once when nextDution is 0, or after nextDution seconds counted in Update. Past the
 * last entry, every listed camera is enabled again and the run stops.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class CameraMoveCon : MonoBehaviour {
	[System.NonSerialized]
	private bool _isPlayAll;
	private bool _isPlay;
	public float nextDution;

	public List<CameraConData>  CameraConDataList
	{
		get { return _cameraConDataList; }
	}

	public List<bool>  IsCameraDataList
	{
		get { return _isCameraDataList; }
	}

	protected List<CameraConData>  _cameraConDataList=  new List<CameraConData>();
	protected List<bool> _isCameraDataList = new List<bool>();

	private CameraMove _cameraMove;
	public bool onlyOneCamera = true;

	public bool IsPlayAll() {
		return _isPlayAll;
	}

	public bool IsPlay() {
		return _isPlay;
	}

	public void Play(CameraConData _cameraMoveData) {
		_isPlay = true;
		_cameraMove.duation = _cameraMoveData.duation;
		_cameraMove.fromCamera = _cameraMoveData.fromCamera;
		_cameraMove.toCamera = _cameraMoveData.toCamera;
		_cameraMove.StartMove();
	}

	private int index =0;

	public void PlayerAll() {
		_isPlayAll = true;
		index = 0;
		// An empty list ends the run before any camera is touched.
		if(index >= _cameraConDataList.Count) {
			_isPlayAll = false;
			index = 0;
			return;
		}

		if (onlyOneCamera) {
			SetAllCameraEnable(false);
		}
		Play(_cameraConDataList[index]);
	}

	public void MoveFinished() {
		_isPlay = false;
		if (_isPlayAll) {
			updateIndex();
			if(index >= _cameraConDataList.Count) {
				index = 0;
				_isPlayAll = false;
				SetAllCameraEnable(true);
				return;
			}
			_nowTime = 0;
			_canNext = true;
			// With a nonzero nextDution such as 0.5, Update counts 0.5 seconds before playing the
			// entry.
			if (nextDution == 0) {
				_canNext = false;
			Play(_cameraConDataList[index]);
			}
		}
	}

	private void updateIndex() {
		index++;
		if(index >= _cameraConDataList.Count) {
			return;
		}

		// Recursion skips consecutive entries that lack a camera. From index 0, in a list of four
		// with entries 1 and 2 incomplete, the next index is 3.
		if(_cameraConDataList[index].fromCamera == null || _cameraConDataList[index].toCamera == null) {
			updateIndex();
		}
	}

	private float _nowTime;
	private bool _canNext;

	public void Update() {
		if(_canNext) {
			_nowTime += Time.deltaTime;
			if(_nowTime >= nextDution) {
				Play(_cameraConDataList[index]);
				_canNext = false;
			}
		}
	}

	private void SetAllCameraEnable(bool state) {
		for(int i=0; i< _cameraConDataList.Count; i++) {
			CameraConData _data = _cameraConDataList[i];
			if (_data.fromCamera != null) {
				_data.fromCamera.enabled = state;
			}
			if (_data.toCamera != null) {
				_data.toCamera.enabled = state;
			}
		}
	}

	private void Awake() {
		_cameraMove = gameObject.AddComponent<CameraMove>();
		_cameraMove.finished = MoveFinished;
	}
}
