using Cross;
using UnityEngine;
using ArpgSound.Scripts;

/// <summary>
/// This file defines the effect for the FlyingBox damage effect.
/// For details about the Flying Box effect, please refer to the SkillHelper ExecSkillTemplateCtrl.CreateBox
/// </summary>
public class FlyBoxEffectInfo : FlyBoxEffectInfoBase
{
    /// <summary>
    /// Adds no state; all fly box data comes from FlyBoxEffectInfoBase.
    /// </summary>
    public FlyBoxEffectInfo() : base() { }
}
