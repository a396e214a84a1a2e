/*
 * Shrinks a TrailRenderer's start width linearly to zero over _time seconds after Play is called,
 * then disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
public class TrailRendererFade : MonoBehaviour
{
    //物理时间
    [SerializeField]
    private float _time;
    private float _countTime = 0;
    private TrailRenderer _tr;
    private float _start = 1f;
    private float _end = 0f;
    private float _dt = 0f;
    void Awake()
    {
        _tr = GetComponent<TrailRenderer>();
        // Stays disabled until Play, so Update does not run before a fade starts.
        enabled = false;
    }
    void Update()
    {
        if (_tr == null)
        {
            enabled = false;
            return;
        }
        _countTime += Time.deltaTime;
        // The width falls from the captured start: with a start of 0.4 and _time 2, it is 0.3
        // after 0.5 seconds.
        _tr.startWidth = (_dt * (_time - _countTime)) / _time;
        if (_countTime >= _time)
        {
            _Finish();
            enabled = false;
        }
    }
    void _Finish()
    {
        _countTime = 0f;
        _tr.startWidth = _end;
    }

    public void Play()
    {
        enabled = true;
        // The current width becomes the starting point, so a later Play begins from whatever width
        // is set at that time.
        _start = _tr.startWidth;
        _dt = _start - _end;
        _countTime = 0f;
    }

}
