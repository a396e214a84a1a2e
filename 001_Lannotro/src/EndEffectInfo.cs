using Cross;
using UnityEngine;

/// <summary>
/// This file defines the skill-end effect
/// </summary>
public class EndEffectInfo : EndEffectInfoBase
{
    /// <summary>
    /// Adds no state; all end effect data comes from EndEffectInfoBase.
    /// </summary>
    public EndEffectInfo() : base() { }
}
