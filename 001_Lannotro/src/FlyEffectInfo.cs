using Cross;
using UnityEngine;

/// <summary>
/// The skill fly effect
/// 
/// This file defines the projectile effect when the skill during it flying through the air.
/// </summary>
public class FlyEffectInfo : FlyEffectInfoBase
{
    /// <summary>
    /// Adds no state; all projectile data comes from FlyEffectInfoBase.
    /// </summary>
    public FlyEffectInfo() : base() { }
}
