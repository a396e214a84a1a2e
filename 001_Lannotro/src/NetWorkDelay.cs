/*
 * Shows and hides a network delay tip by toggling its GameObject and setting a Text found by child
 * name. InitUi must run before either call, since both write to that Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class NetWorkDelay : MonoBehaviour
{
    Text _TxtC_NetworkDelayTips;
    bool _isPlay;
    bool _isShow;
    bool _isInit;
    public NetWorkDelay()
    {
    }

    public void LateUpdate()
    {
        // Latches _isPlay once the tip has been shown; nothing in this class clears it.
        if (!_isPlay && _isShow)
        {
            _isPlay = true;
        }
    }

    public void ShowDelayTip(string content)
    {
        _isShow = true;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        _TxtC_NetworkDelayTips.text = content;

    }

    public void HideDelayTip()
    {
        _isShow = false;
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        _TxtC_NetworkDelayTips.text = string.Empty;
    }

    public void InitUi()
    {
        if (_isInit)
            return;
        _TxtC_NetworkDelayTips = transform.Find("TxtC_NetworkDelayTips").gameObject.GetComponent<Text>();
        _isInit = true;
    }


}
