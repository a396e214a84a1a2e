using Cross;
using UnityEngine;

/// <summary>
/// In everytime, skill may need server calculate. When client have caught the calculate result, it will play
/// the cast effect according the config file or return without calculating the cast effect(if the cast has finished already).
/// 
/// This file defines CastEffects.
/// </summary>
public class CastEffectInfo : CastEffectInfoBase
{
    /// <summary>
    /// Adds no state; all cast effect data comes from CastEffectInfoBase.
    /// </summary>
    public CastEffectInfo() : base() { }
}
