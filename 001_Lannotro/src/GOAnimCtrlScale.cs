using System;
using UnityEngine;

/// <summary>
/// Scale animations of an object, chosen by index: 0 grows it from nothing to its size, 1 swells it a
/// little as it goes. Sizes are shares of the object's scale when first played.
/// </summary>
public class GOAnimCtrlScale : MonoBehaviour
{
    public float[] fromScale = { 0f, 1f };
    public float[] toScale = { 1f, 1.2f };
    public float[] duration = { 0.2f, 0.2f };

    private Vector3 _baseScale;
    private bool _hasBase;
    private int _index = -1;
    private float _time;
    private Action _onEnd;

    public void Play(int index, Action onEnd = null)
    {
        if (!_hasBase)
        {
            _baseScale = transform.localScale;
            _hasBase = true;
        }
        _index = index;
        _time = 0f;
        _onEnd = onEnd;
        transform.localScale = _baseScale * fromScale[index];
    }

    void Update()
    {
        if (_index < 0)
        {
            return;
        }
        _time += Time.deltaTime;
        float t = duration[_index] > 0f ? Mathf.Clamp01(_time / duration[_index]) : 1f;
        transform.localScale = _baseScale * Mathf.Lerp(fromScale[_index], toScale[_index], t);
        if (t >= 1f)
        {
            _index = -1;
            Action onEnd = _onEnd;
            _onEnd = null;
            if (onEnd != null) onEnd();
        }
    }
}
