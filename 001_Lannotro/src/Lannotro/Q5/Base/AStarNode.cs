/*
 * A node for the Priority_Queue library's fast priority queue, holding a grid x and y, two double
 * scores, a building id and a link to another node.
 */
using Priority_Queue;

namespace Lannotro.Q5.Base
{
    public class AStarNode : FastPriorityQueueNode
    {
        public int x;
        public int y;

        public int buildingId;
        public double fScore;
        public double gScore;

        public AStarNode next;

        public AStarNode()
        {

        }

        public AStarNode(int _x, int _y, double _f, double _g, int _buildingId)
        {
            Set(_x, _y, _f, _g, _buildingId);
        }

        /// <summary>
        /// Overwrites every field, so an existing node can be refilled.
        /// </summary>
        public void Set(int _x, int _y, double _f, double _g, int _buildingId)
        {
            x = _x;
            y = _y;
            fScore = _f;
            gScore = _g;
            buildingId = _buildingId;
        }
    }

}
