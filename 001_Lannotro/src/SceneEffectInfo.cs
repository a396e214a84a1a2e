using UnityEngine;
using Cross;

/// <summary>
/// This file defines the effect appears in the scene.
/// E.g: The effect on the Dungeon Map when player keeps attacking the Dungeon barrel.
/// <Effect baseattachpoint="SceneEffectPos" xoffset="0" zoffset="0" yoffset="0" rotatex="0" rotatey="0" rotatez="0">
/// <FOB name="WOOD05_HIT">
/// <flicker startframe="0" endframe="15" />
/// <Fade_Out startframe="0" />
/// </FOB>
/// </Effect>
/// </summary>
public class SceneEffectInfo : SceneEffectInfoBase
{
    /// <summary>
    /// Adds no state; attach point, offsets and rotations come from SceneEffectInfoBase.
    /// </summary>
    public SceneEffectInfo() : base() { }
}
