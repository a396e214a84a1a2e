/*
 * Base progress bar for the resource update: Begin and Finish only invoke their callback at once,
 * and SetProcessBar does nothing, leaving animation and display to subclasses.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 资源更新进度条
/// </summary>
public class LoadProcessBase : MonoBehaviour {
	public bool isPlayingBeginAnim { get; protected set; }
	public bool isPlayingFinishAnim { get; protected set; }

	private void Awake() {
		isPlayingBeginAnim = false;
		isPlayingFinishAnim = false;
	}
    public virtual void Begin(Action AnimEndCb) {
        AnimEndCb?.Invoke();
    }
	public virtual void Finish(Action AnimEndCb) {
        AnimEndCb?.Invoke();
    }

	public virtual void SetProcessBar(float fillAmount) { }
}
