// Stand-in for BlueRaja's FastPriorityQueue (plug-in): a binary min-heap of FastPriorityQueueNode with a
// fixed capacity that Resize grows. Equal priorities leave in the order they came in. The node type and
// the interface are the game's own (Priority_Queue/ in the game's source).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Priority_Queue
{
    public sealed class FastPriorityQueue<T> : IPriorityQueue<T> where T : FastPriorityQueueNode
    {
        T[] _nodes;          // 1-based heap
        int _count;
        long _inserted;

        public FastPriorityQueue(int maxNodes)
        {
            if (maxNodes <= 0) throw new InvalidOperationException("New queue size cannot be smaller than 1");
            _nodes = new T[maxNodes + 1];
        }

        public int Count { get { return _count; } }
        public int MaxSize { get { return _nodes.Length - 1; } }
        public T First { get { if (_count <= 0) throw new InvalidOperationException("Cannot call .First on an empty queue"); return _nodes[1]; } }

        public void Clear()
        {
            Array.Clear(_nodes, 1, _count);
            _count = 0;
        }

        public bool Contains(T node)
        {
            return node.QueueIndex >= 1 && node.QueueIndex <= _count && ReferenceEquals(_nodes[node.QueueIndex], node);
        }

        public void Enqueue(T node, double priority)
        {
            // These full-queue and already-enqueued checks always run in this stub. The library's
            // FastPriorityQueue makes them only in DEBUG builds.
            if (_count >= MaxSize) throw new InvalidOperationException("Queue is full - node cannot be added: " + node);
            if (Contains(node)) throw new InvalidOperationException("Node is already enqueued: " + node);
            node.Priority = priority;
            node.InsertionIndex = _inserted++;
            _count++;
            _nodes[_count] = node;
            node.QueueIndex = _count;
            Up(node);
        }

        public T Dequeue()
        {
            if (_count <= 0) throw new InvalidOperationException("Cannot call Dequeue() on an empty queue");
            T first = _nodes[1];
            Remove(first);
            return first;
        }

        public void Remove(T node)
        {
            if (!Contains(node)) throw new InvalidOperationException("Cannot call Remove() on a node which is not enqueued: " + node);
            int index = node.QueueIndex;
            T last = _nodes[_count];
            _nodes[_count] = null;
            _count--;
            if (index <= _count)
            {
                _nodes[index] = last;
                last.QueueIndex = index;
                Update(last);
            }
            node.QueueIndex = 0;
        }

        public void UpdatePriority(T node, double priority)
        {
            if (!Contains(node)) throw new InvalidOperationException("Cannot call UpdatePriority() on a node which is not enqueued: " + node);
            node.Priority = priority;
            Update(node);
        }

        public void Resize(int maxNodes)
        {
            if (maxNodes < _count) throw new InvalidOperationException("Called Resize(" + maxNodes + "), but current queue contains " + _count + " nodes");
            var nodes = new T[maxNodes + 1];
            Array.Copy(_nodes, nodes, _count + 1);
            _nodes = nodes;
        }

        bool Before(T a, T b)
        {
            // Ties are broken by insertion order, so equal priorities leave first in, first out.
            // The library's FastPriorityQueue gives no such order; only its StablePriorityQueue
            // does.
            return a.Priority < b.Priority || a.Priority == b.Priority && a.InsertionIndex < b.InsertionIndex;
        }

        void Update(T node)
        {
            int parent = node.QueueIndex / 2;
            if (parent >= 1 && Before(node, _nodes[parent])) Up(node); else Down(node);
        }

        void Swap(int i, int j)
        {
            T a = _nodes[i]; _nodes[i] = _nodes[j]; _nodes[j] = a;
            _nodes[i].QueueIndex = i; _nodes[j].QueueIndex = j;
        }

        void Up(T node)
        {
            int i = node.QueueIndex;
            while (i > 1 && Before(_nodes[i], _nodes[i / 2])) { Swap(i, i / 2); i /= 2; }
        }

        void Down(T node)
        {
            int i = node.QueueIndex;
            while (true)
            {
                int l = i * 2, r = l + 1, best = i;
                if (l <= _count && Before(_nodes[l], _nodes[best])) best = l;
                if (r <= _count && Before(_nodes[r], _nodes[best])) best = r;
                if (best == i) return;
                Swap(i, best);
                i = best;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 1; i <= _count; i++) yield return _nodes[i];
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
