/*
 * Effect info that adds three GameObject slots, each starting null, to its base.
 */
using Cross;
using UnityEngine;

public class EndFireRainEffectInfo : EndFireRainInfoBase
{
    public GameObject _fireRain = null;
    public GameObject _endEffect = null;
    public GameObject _circleEffect = null;

    public EndFireRainEffectInfo() : base() { }
}
