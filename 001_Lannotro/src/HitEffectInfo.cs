using Cross;
using UnityEngine;

/// <summary>
/// This file defines the skill hit effect.
/// </summary>
public class HitEffectInfo : HitEffectInfoBase
{
    /// <summary>
    /// Adds no state; all hit effect data comes from HitEffectInfoBase.
    /// </summary>
    public HitEffectInfo() : base() { }
}
