/*
 * Fires a volley of parabolic shots at one target. Awake copies the inspector count and spacing
 * into playTimes and interval. Each Update launches a new shot when the countdown allows, polls
 * every shot in flight, and retires shots once their impact delay ends. SetStartPosition and
 * SetEndPosition must run first, because each new shot reads _startPos and _endPos when it
 * launches. The projectile is finished when the number of retired shots equals playTimes, and it
 * then destroys itself.
 */
using UnityEngine;

//在Parabola的基础上直接加的多次发射方案
public class MutilProjectileParabola : ProjectileParabola
{
    /// <summary>
    /// Tracks one shot: its flying object, its trajectory component, an optional hit effect, and a
    /// 0.5 second countdown that only starts after the trajectory stops.
    /// </summary>
    class EndFlyItem
    {
        //飞行物盒子
        public GameObject flyingObject;
        //命中盒子
        public GameObject hitObject;
        //飞行对象
        public ParabolaTrajectory prabolaControl;
        //轨迹是否完成上一帧的状态
        public bool isTranjectoryFinishedLastFrame;
        //轨迹是否完成这一帧的状态
        public bool isTrajectoryFinished;
        //命中等待时间
        float hitWait = 0.5f;
        

        public void Destroy()
        {
            prabolaControl = null;
            if (flyingObject)
            {
                GameObject.Destroy(flyingObject);
                flyingObject = null;
            }

            if (hitObject)
            {
                GameObject.Destroy(hitObject);
                hitObject = null;
            }
        }

        /// <summary>
        /// Runs every frame after the shot's trajectory has stopped. The flying object is hidden at
        /// once, and the hit effect stays visible until hitWait, counted down from 0.5 seconds,
        /// reaches zero.
        /// </summary>
        public void FinishUpdate()
        {
            hitWait -= Time.deltaTime;

            if (flyingObject && flyingObject.activeSelf)
            {
                flyingObject.SetActive(false);
            }

            if (hitWait <= 0)
            {
                if (hitObject)
                {
                    hitObject.SetActive(false);
                }
            }
        }

        //是否完成了
        public bool IsFinish()
        {
            // hitWait only decreases in FinishUpdate, so a shot whose trajectory is still running
            // never reports finished.
            return hitWait <= 0;
        }
    }

    //开始一组飞行的物体
    EndFlyItem PlayItem()
    {
        EndFlyItem item = new EndFlyItem();
        
        // Spawned at (0,-100,0); Update assigns the start and target positions and calls Init
        // right after this returns.
        item.flyingObject = ProjectileInstance(_flyingPrefab, new Vector3(0f, -100f, 0f), Quaternion.identity);
        item.prabolaControl = item.flyingObject.GetComponent<ParabolaTrajectory>();
        return item;  
    }

    //发射次数与间隔
    public int _playTimes = 1;
    public float _playInterval = 0;

    void Awake()
    {
        playTimes = _playTimes;
        interval = _playInterval;
    }

    int _curPlayingCount = 0;
    int _curFinishCount = 0;

    float _interval = 0;
    System.Collections.Generic.List<EndFlyItem> _runningItem = new System.Collections.Generic.List<EndFlyItem>();

    //删掉正在飞行的物体
    void ClearRunningItem()
    {

        for (int i = 0; i < _runningItem.Count; i++)
        {
            EndFlyItem prefab = _runningItem[i];
            prefab.Destroy();
        }
        _runningItem.Clear();

    }

    //获取最后一个飞行物体
    public override GameObject GetMainObject()
    {
        // Returns the newest shot's flying object, since shots are appended in launch order, or
        // null when no shot is in flight.
        if (_runningItem.Count > 0)
        {
            return _runningItem[_runningItem.Count - 1].flyingObject;
        }
        return null;
    }

    //摧毁
    public override void Destroy()
    {
        ClearRunningItem();
        base.Destroy();
    }

    public override bool IsFinished()
    {
        //这里要等待充次数的总数
        return _curFinishCount == this.playTimes;
    }
    //重载设置位置 不能和base一样调用SetEndPosition
    public override void SetEndPosition(Vector3 endPos)
    {
        // Only stores the target and drops shots in flight, which count as finished. The start
        // position comes from SetStartPosition, and the play counter keeps its value.
        _endPos = endPos;

        //清空正在飞行的物体
        _curFinishCount += _runningItem.Count;
        ClearRunningItem();
    }
    public override void SetSpeed(float speed)
    {
    }
    //更新
    void Update()
    {
        if (IsPause())
        {
            return;
        }

        //轨迹启动之前需要等待多长时间
        _interval -= Time.deltaTime;

        //正在播放的检查是否播放完毕
        if (_runningItem.Count > 0)
        {
            // Iterating backwards lets RemoveAt drop retired shots without skipping the next
            // entry.
            for (int i = _runningItem.Count - 1; i >= 0; i--)
            {
                EndFlyItem prefab = _runningItem[i];
                bool isTrajectoryFinished = (!prefab.prabolaControl.isRunning);
                if (isTrajectoryFinished &&
                    !prefab.isTrajectoryFinished)
                {
                    prefab.isTrajectoryFinished = true;

                    if (prefab.hitObject == null && _hitPrefab)
                    {
                        prefab.hitObject = ProjectileInstance(_hitPrefab, _endPos, Quaternion.identity);
                    }
                    this.hitPointCount++;
                    // Returning here ends the whole Update, so only one shot registers its impact
                    // per frame, and no launch or finish check runs that frame.
                    return;
                }

                if (prefab.isTrajectoryFinished)
                {
                    prefab.FinishUpdate();
                }

                if (prefab.IsFinish())
                {
                    prefab.Destroy();

                    _runningItem.RemoveAt(i);

                    _curFinishCount += 1;
                    continue;
                }
            }
        }

        if (IsFinished())
        {
            //为了隐藏最后一个轨迹
            Destroy();
            return;
        }

        //发射间隔结束后
        if (_curPlayingCount < this.playTimes && _interval <= 0)
        {
            // Example: with interval 0.2, _interval starts at 0 and goes negative on the first
            // frame, so the first shot leaves at once and each later shot about 0.2 seconds after
            // the previous one.
            _interval = interval;
            //启动一组飞行物 飞行预设
            EndFlyItem item = PlayItem();

            _runningItem.Add(item);
            item.prabolaControl.startPosition = _startPos;
            item.prabolaControl.targetPosition = _endPos;
            item.prabolaControl.Init();

            _curPlayingCount++;
            return;
        }
    }
}
