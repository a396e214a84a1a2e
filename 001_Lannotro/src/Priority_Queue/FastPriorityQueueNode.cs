/*
 * Priority, arrival order and heap slot that FastPriorityQueue stores on each node.
 */
namespace Priority_Queue
{
    public class FastPriorityQueueNode
    {
	public FastPriorityQueueNode()
	{
	}

        public double Priority { get; set; }

        public long InsertionIndex { get; set; }

        public int QueueIndex { get; set; }
    }
}
