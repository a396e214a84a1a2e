/*
 * Serializable record pairing a GameObject with a delay time, plus a private finished flag that is
 * read and written only through its two accessors.
 */
using UnityEngine;

[System.Serializable]
public class DelayInfo
{
    public GameObject obj;
    public float delayTime;

    private bool _isFinish;
    
    public void SetFinish(bool isFinish)
    {
        _isFinish = isFinish;
    }

    public bool GetFinish()
    {
        return _isFinish;
    }
}
