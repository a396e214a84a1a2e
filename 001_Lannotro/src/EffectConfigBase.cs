/*
 * Serializable inspector configs for skill effects, grouped by kind: cast and hit effects with a
 * life time, flying effects, landing (area) effects, buff and scene effects, and a warning effect.
 * Each extends EffectInfoBase or EffectInfoLifeTimeBase and only adds fields. The flying, landing
 * and scene configs set _isNotParent to true in their constructors. EndBoxEffect and
 * EndBoxLaserEffect read the landing fields _startHitTime, _lifeTime and _beat when they start.
 */
using Lannotro.Q5.Base;
using UnityEngine;
using System.Collections.Generic;

#region 有生命持续时间
public class ScaleHitEffectInfoBase : HitEffectInfoBase
{

	[Tooltip("受击特效专用，旋转角度")]
	public int _rotationAngle;

}

public class CastEffectInfoBase : EffectInfoLifeTimeBase
{
	[Tooltip("起手特效专用，特效是不是要朝向目标")]
	public bool _rotateToTarget;
	[Tooltip("经过多少时间后开始受击")]
	public float _startHitTime;
}
#endregion




#region 飞行技能类型


[System.Serializable]
public class FlyEffectInfoBase : EffectInfoBase
{
	[Tooltip("特效的追踪方式")]
	public TraceType _trace;

	//链式技能
	[Tooltip("链式技能，受击后下一个特效出现的时间")]
	public float[] _chainTime;

	public FlyEffectInfoBase()
	{
		_isNotParent = true;
	}


}

[System.Serializable]
public class FlyFanEffectInfoBase : FlyEffectInfoBase
{
	[Tooltip("受击时间")]
	public float _startHitTime;

}



[System.Serializable]
public class FlyBoxEffectInfoBase : FlyEffectInfoBase
{
}





#endregion

#region 落地技能
[System.Serializable]
public class EndEffectInfoBase : EffectInfoBase
{
	/// <summary>
	/// EndBoxEffect and EndBoxLaserEffect hit on their first live step and then each time this many
	/// seconds pass. A value of zero or less gives one hit only.
	/// </summary>
	[Tooltip("落地心跳")]
	public float _beat;
	[Tooltip("经过多少时间后开始受击")]
	public float _startHitTime;
	/// <summary>
	/// The box effects count this down once per live step. They stop hitting and move on to
	/// finishing once it drops below zero.
	/// </summary>
	[Tooltip("生命时间")]
	public float _lifeTime;


	public EndEffectInfoBase()
	{
		_isNotParent = true;
	}



}
[System.Serializable]
public class EndFireRainInfoBase : EndEffectInfoBase
{
	[Tooltip("固定位置坐标列表")]
	public List<Vector2> _positions;
	[Tooltip("落地半径大小")]
	public float _radius = 3;

	[Tooltip("落地是否随机")]
	public bool _random = true;

}



#endregion

#region 状态特效和场景特效

[System.Serializable]
public class BuffEffectInfoBase : EffectInfoBase
{
	[Tooltip("状态特效结束时间")]
	public float _lifeTime;

	[Tooltip("状态结束特效")]
	public GameObject _endBuffEffect;
	[Tooltip("更随目标大小缩放")]
	public bool _scaleAsTarget;
	[Tooltip("特效随机旋转角度")]
	public int _rotationAngle;


}

public class SceneEffectInfoBase : EffectInfoLifeTimeBase
{
	public SceneEffectInfoBase()
	{
		_isNotParent = true;
	}
}
#endregion

#region 预警技能
class EarlyWarningEffectInfo : EffectInfoBase
{

}
#endregion
