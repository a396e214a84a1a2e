using Cross;
using UnityEngine;

/// <summary>
/// E.g:
/// <Effect name="hit01_small_2" >
///       <Stayframe startframe="7" endframe="15" />
///       <Fade_Out startframe="8" />
///     </Effect>
/// </summary>
public class ScaleHitEffectInfo : ScaleHitEffectInfoBase
{
    /// <summary>
    /// Adds no state; all scaled hit data comes from ScaleHitEffectInfoBase.
    /// </summary>
    public ScaleHitEffectInfo() : base() { }
}
