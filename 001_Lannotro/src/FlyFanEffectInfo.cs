using Cross;
using UnityEngine;

/// <summary>
/// This file defines the effect for the FlyFan shape
/// Please refer to the DetectorLib.FlyFanDetector for more details about the FlyingFan detector.
/// </summary>
public class FlyFanEffectInfo : FlyFanEffectInfoBase
{
    /// <summary>
    /// Adds no state; all fly fan data comes from FlyFanEffectInfoBase.
    /// </summary>
    public FlyFanEffectInfo() : base() { }
}
