/*
 * Drives a projectile drawn as a straight line stretched along its local z axis. While running and
 * not paused, each Update advances costTime by fight time and lerps a head point from start to
 * target over totalTime. It then rescales and recentres the line between the start and that point,
 * and turns it toward the start with the camera as its up direction. StarDestroy switches the line
 * to span from the computed point to the target, running Init again with the current transform
 * kept. Without a destroy animation, StarDestroy calls OnFinish straight away.
 */
using UnityEngine;

/*
 * 缩放直线运动
 */
public class ScaleTrajectory : Trajectory
{
    /// <summary>
    /// 是否处于子弹死亡状态
    /// </summary>
    private bool _isStarDestroy = false;
    /// <summary>
    /// 发射位置到目标的距离
    /// </summary>
    private float _distance;
    /// <summary>
    /// 朝向
    /// </summary>
    private Vector3 _forward;
    /// <summary>
    /// 线速度
    /// </summary>
    public float linearSpeed = 10;
    /// <summary>
    /// 线的初始长度
    /// </summary>
    public float lineInitLength = 1;
    /// <summary>
    /// X拉伸系数
    /// </summary>
    public float scaleXRate = 1;
    /// <summary>
    /// Y拉伸系数
    /// </summary>
    public float scaleYRate = 1;
    /// <summary>
    /// 是否拥有销毁时动画,没有直接回收
    /// </summary>
    public bool hasDestroyAnimate = true;

    public override void Start()
    {
        // Clearing the flag first makes Init take its position from startPosition and its scale as
        // a zero-length line.
        _isStarDestroy = false;
        base.Start();
        Init();
    }

    public override void Init()
    {
        isForwardLine = false;
        base.Init();
        InitTrajectory();
    }

    public override void Update()
    {
        if (!isRunning)
        {
            return;
        }
        if (IsPause())
        {
            return;
        }
        costTime += FightTime.deltaTime;
        Vector3 pos = CalcPosition();
        UpdateTransPosition(pos);
        CheckArrived();
    }

    private void InitTrajectory()
    {
        _distance = Vector3.Distance(targetPosition, startPosition);
        // For example, a distance of 20 with linearSpeed 10 gives a totalTime of 2 seconds.
        totalTime = _distance / linearSpeed;
        transform.position = GetInitPosition();
        transform.localScale = GetInitScale();

        Vector3 toCameraForward = Camera.main.transform.position - transform.position;
        // Looking at startPosition points local z back along the line, and using the direction to
        // the camera as up keeps local y turned toward the camera.
        transform.LookAt(startPosition, toCameraForward);
    }

    /// <summary>
    /// 更新变换的位置信息
    /// </summary>
    /// <param name="position"></param>
    protected override void UpdateTransPosition(Vector3 position)
    {
        _lastPosition = position;
        UpdateScale(position);
        UpdatePosition(position);
        Vector3 toCameraForward = Camera.main.transform.position - transform.position;
        transform.LookAt(startPosition, toCameraForward);
    }

    /// <summary>
    /// 更新缩放的位置
    /// </summary>
    /// <param name="position"></param>
    private void UpdatePosition(Vector3 position)
    {
        if (!_isStarDestroy)
        {
            // The midpoint of the two ends is used so the stretched line's centre sits halfway
            // between them.
            this.transform.position = (startPosition + position) * 0.5f;
        }
        else
        {
            this.transform.position = (position + targetPosition) * 0.5f;
        }
    }

    /// <summary>
    /// 更新线的长度
    /// </summary>
    /// <param name="position"></param>
    private void UpdateScale(Vector3 position)
    {
        float distance = Vector3.Distance(position, startPosition);
        if (_isStarDestroy)
        {
            // In the destroy phase the length runs to the target, so the line shortens as the
            // point nears it.
            distance = Vector3.Distance(position, targetPosition);
        }
        // For example, a distance of 5 with lineInitLength 1 gives a z scale of 5; x and y stay
        // at the stretch rates.
        float dmp = distance / lineInitLength;
        transform.localScale = new Vector3(scaleXRate, scaleYRate, dmp);
    }

    protected override Vector3 CalcPosition()
    {
        float ratio = costTime / totalTime;
        // The ratio is clamped at 1 so the point stays on the target once costTime passes
        // totalTime.
        return Vector3.Lerp(startPosition, targetPosition, ratio > 1 ? 1 : ratio);
    }

    /// <summary>
    /// 获取创建时候的比例
    /// </summary>
    /// <returns></returns>
    private Vector3 GetInitScale()
    {
        if (_isStarDestroy)
        {
            // During destroy, the current scale and position are kept so the line does not jump
            // when Init runs again.
            return transform.localScale;
        }
        return new Vector3(1, 1, 0);
    }

    /// <summary>
    /// 获取创建时候的位置
    /// </summary>
    /// <returns></returns>
    protected override Vector3 GetInitPosition()
    {
        if (_isStarDestroy)
        {
            return transform.position;
        }
        return startPosition;
    }

    /// <summary>
    /// 执行死亡动画
    /// </summary>
    public void StarDestroy()
    {
        if (!hasDestroyAnimate)
        {
            OnFinish();
            return;
        }
        _isStarDestroy = true;
        Init();
    }
}
