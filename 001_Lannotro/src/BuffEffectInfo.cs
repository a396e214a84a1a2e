using UnityEngine;

/// <summary>
/// The buff effect is the effect that will append (and last if the buff if a DOT) on the chracter's body.
/// For example the Fire effect on the character after Fire attack.
/// 
/// This file defines the BuffEffect. (Or you can say CSBuff)
/// </summary>
class BuffEffectInfo : BuffEffectInfoBase
{
    /// <summary>
    /// Adds no state; all buff effect data comes from BuffEffectInfoBase.
    /// </summary>
    public BuffEffectInfo() : base() { }
}
