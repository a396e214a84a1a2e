/*
 * Follows a parabola path for an object under a Character, and can hold the character's animation
 * still during the flight. Awake stops the path, and Start only caches the parent Character and
 * its animation speed. StartAction runs the base Start, which plans and starts the path. While
 * HasChangeAnimate is set, each update zeroes the animation speed and restores it on only a few
 * updates.
 */
using UnityEngine;
using Lannotro.Q5.Base;

/// <summary>
/// 带容器的抛物线轨迹 主要用于时装穿越 返程使用
/// </summary>
public class ParabolaTrajectoryCanCon : ParabolaTrajectory
{
    private int _characterId;
    private bool _hasChangeAnimate;
    private Character _char;
    private int _animateFixCount;
    private float _animateSpeed;
    private AnimationID _animateionId;

    public int CharacterId
    {
        get { return _characterId; }
        set { _characterId = value; }
    }
    private void Awake()
    {
        Stop();
    }

    /// <summary>
    /// 调用这个之前 设置好父对象
    /// </summary>
    public override void Start()
    {
        if (transform.parent != null)
        {
            _char = transform.parent.GetComponent<Character>();
        }

        // Without a parent Character, the saved speed stays 0 and the animation changes are
        // skipped.
        if (_char == null) return;
        //先使用idle状态的动作速度
        _animateSpeed = _char.GetAnimationSpeed();

    }

    /// <summary>
    /// 真正开始轨迹的时刻
    /// </summary>
    public void StartAction()
    {
        _animateFixCount = 0;
        base.Start();
    }

    protected override void OnFinish()
    {
        transform.position = targetPosition;
        base.OnFinish();
    }

    protected override void OnUpdatePosition(Vector3 lastPos, Vector3 pos)
    {
        if (!_hasChangeAnimate || _char == null)
        {
            base.OnUpdatePosition(lastPos, pos);
            return;
        }
        //运动中 速度清零 0度动作才把速度改回来 ，动作立刻修改无法生效
        _char.SetAnimationSpeed(0f);
        // Count 0 only advances on the first update, so counts 0 to 3 each restore the speed on
        // one update. Later updates keep the speed at 0, except at the top.
        if (_animateFixCount == 0 && IsFirstUpdate())
        {
            _animateFixCount++;
            _char.SetAnimationSpeed(_animateSpeed);
        }
        else if (_animateFixCount == 1)
        {
            _animateFixCount++;
            _char.SetAnimationSpeed(_animateSpeed);
        }
        else if (_animateFixCount == 2)
        {
            _animateFixCount++;
            _char.SetAnimationSpeed(_animateSpeed);
        }
        else if (_animateFixCount == 3)
        {
            _animateFixCount++;
            _char.SetAnimationSpeed(_animateSpeed);
        }
        base.OnUpdatePosition(lastPos, pos);
    }

    protected override void OnHighest()
    {
        base.OnHighest();
        // This is reached only when a highest callback is set, since the base calls OnHighest only
        // then.
        if (!_hasChangeAnimate || _char == null) return;
        _animateFixCount++;
        _char.SetAnimationSpeed(_animateSpeed);
    }

    public bool HasChangeAnimate
    {
        set { _hasChangeAnimate = value; }
    } 

    public void SetAnimateionId(AnimationID id)
    {
        _animateionId = id;
    }
}
