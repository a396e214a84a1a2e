/*
 * Adds a lifetime field to the shared effect settings.
 */
using UnityEngine;

public class EffectInfoLifeTimeBase : EffectInfoBase
{
    [Tooltip("生存时间，在落地特效里面没有作用落地的时间在技能表")]
    public float _lifeTime;
}
