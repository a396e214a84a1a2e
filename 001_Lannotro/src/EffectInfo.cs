using UnityEngine;
using Cross;

/// <summary>
/// The basic skill effect category.
/// This file defines the abstract base skill effect.
/// </summary>
public class EffectInfo : EffectInfoBase
{
    /// <summary>
    /// Adds no state; all shared effect data comes from EffectInfoBase.
    /// </summary>
    public EffectInfo() : base() { }
};
