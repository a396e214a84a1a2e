/*
 * Shows a progress bar with remaining-time text that follows a world object. Init spawns the bar
 * prefab and attaches a UIFollowTarget. SetCanvasAndCamera and SetTargetTransform then place it,
 * and SetWorkingInfo refreshes it. Init must run first, because the other methods use the spawned
 * object and its follower.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectProgressTips : MonoBehaviour{
	//剩于的时间
	float _remainTime;

	//时间
	float _totalTime;

	const string _path = "Assets/UI/blood/prefab/ProgBarAndText.prefab";

	GameObject _tipsObj;

	//剩于时间文本
	Text _remainTimeText;

	//进度条
	Image _progress;

	UIFollowTarget _uiFollow;

	public void SetTargetTransform(Transform tr, string gua)
	{
		// Follows the named descendant when it is found, otherwise the given transform itself.
		Transform trans = Util.FindRecursivity(tr, gua);
		if (trans)
		{
			this._uiFollow.targetTran = trans;
		}
		else
		{
			this._uiFollow.targetTran = tr;
		}
	}

	public void SetCanvasAndCamera(GameObject canvasGO, Camera gameCamera, Camera uiCamera)
	{
		this._uiFollow.uiCamera = uiCamera;
		this._uiFollow.gameCamera = gameCamera;

		// Passing false keeps the prefab's local layout under the canvas instead of its world
		// position.
		_tipsObj.transform.SetParent(canvasGO.transform, false);
	}

	public void SetWorkingInfo(float remainTime, float totalTime)
	{
		this._remainTime = remainTime;
		this._totalTime = totalTime;

		UpdateDisplay();
	}

	public void SetShow(bool isShow)
	{
		_tipsObj.SetActive(isShow);
	}
	public void Init()
	{
		this._tipsObj = ioo.resourceManager.SpawnGameObject(_path, Vector3.zero, Quaternion.identity);
		_uiFollow = _tipsObj.AddComponent<UIFollowTarget>();
		_uiFollow.dist = 30;
		_uiFollow.scaleMyself = new Vector3(1.5f, 1.5f, 1.5f);

		this._remainTimeText = (_tipsObj.transform.Find("ProgTime").GetComponent(typeof(Text))) as Text;
		this._progress = (_tipsObj.transform.Find("ProgBar").GetComponent(typeof(Image))) as Image;
	}

	void UpdateDisplay()
	{
		//这里显示percent而不能直接实实定value，会使进度条一开始渐进的比较快
		_progress.fillAmount = (_totalTime - _remainTime) / _totalTime;

		// For example, a total of 10 with 2.5 remaining gives a fill of 0.75 and text for 3
		// seconds, rounded up.
		_remainTimeText.text = Util.TimeToString(Mathf.Ceil(_remainTime));
	}
}
