/*
 * Moves the object straight toward targetPosition each frame at a speed that keeps growing by an
 * acceleration, and adds a sine offset on y. Start puts the object at startPosition, resets the
 * timer and node index, and sorts addSpeedNodes by time. Update then takes the next node whenever
 * the timer reaches its time, moves the object, and calls CheckArrived.
 */
using UnityEngine;

/// <summary>
/// 加速的正弦轨迹 
/// </summary>
public class AccelTrajectory : Trajectory
{
    [System.Serializable]
    public class AddSpeedNode : System.IComparable
    {
        /// <summary>
        /// 时间点
        /// </summary>
        public float timeNode;
        /// <summary>
        /// 这个时间点增加的加速度
        /// </summary>
        public float addSpeed;

        /// <summary>
        /// 从小到大排序
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(object other)
        {
            if (other is AddSpeedNode)
                return timeNode.CompareTo(((AddSpeedNode)other).timeNode);
            else
                return 1;
        }
    }

    public float _startSpeed;
    public float _addSpeed = 0.0f;        // 附加加速度
    public AddSpeedNode[] addSpeedNodes;
    public float swing;
    public float wave;

    /// <summary>
    /// 计时器
    /// </summary>
    private float timer;

    /// <summary>
    /// 当前节点下标
    /// </summary>
    private int curNodeIndex;

    /// <summary>
    /// 节点数量
    /// </summary>
    private int nodeNum;

    public override void Start()
    {
        base.Start();
        transform.position = startPosition;
        Debug.Assert(wave != 0, "wave can not be 0");
        timer = 0.0f;
        curNodeIndex = 0;

        if (addSpeedNodes != null)
        {
            nodeNum = addSpeedNodes.Length;
            if (nodeNum >= 1)
            {
                // Update only checks the node at curNodeIndex, so the nodes must be in time order.
                System.Array.Sort(addSpeedNodes);
            }
        }
    }

    protected override Vector3 CalcPosition()
    {
        Vector3 pos;
        return pos = new Vector3();
    }

    public override void Update()
    {
        // 计时器加上上一帧时间 
        timer += Time.deltaTime;

        // At most one node is taken per frame, and its addSpeed replaces _addSpeed rather than
        // adding to it. With no nodes, nodeNum stays 0 and this block is skipped.
        if (curNodeIndex < nodeNum && timer >= addSpeedNodes[curNodeIndex].timeNode)
        {
            _addSpeed = addSpeedNodes[curNodeIndex].addSpeed;
            curNodeIndex++;
        }

        // The added acceleration is per second, so the speed gained does not depend on the frame rate.
        _startSpeed += _addSpeed * Time.deltaTime;

        Vector3 directionSPeed = (targetPosition - transform.position).normalized;

        Vector3 newPosition = directionSPeed * Time.deltaTime * _startSpeed;

        // The phase uses the z of this frame's step, not the distance travelled.
        float y = swing * Mathf.Sin(2 * Mathf.PI / wave * newPosition.z);

        transform.position = newPosition + transform.position + new Vector3(0, y, 0);

        CheckArrived();
    }
}
