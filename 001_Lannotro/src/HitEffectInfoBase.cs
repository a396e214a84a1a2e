/*
 * Adds a minimum and maximum position offset for hit effects to the lifetime effect settings.
 */
using UnityEngine;

public class HitEffectInfoBase : EffectInfoLifeTimeBase
{
    [Tooltip("受击特效专用，位置偏移最小范围")]
    public Vector3 _minOffset = Vector3.zero;
    [Tooltip("受击特效专用，位置偏移最大范围")]
    public Vector3 _maxOffset = Vector3.zero;
}
