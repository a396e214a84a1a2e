/*
 * Finds a grid path with A* over a SceneMap whose cells are indexed as x * 196 + y, so each cell
 * has a distinct key only while y stays in 0..195. Callers set the map, goal, attack range, crowd
 * coefficients and wall values, seed one or more start cells through the AddStart methods, then
 * call Search and finally Clear. Open cells sit in a FastPriorityQueue keyed by f score and in a
 * dictionary used to find them by map index, and expanded cells move to a closed dictionary. Nodes
 * are recycled through a static free list that every instance shares.
 */
using System;
using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
    public class AStar
    {
        /// <summary>
        /// Head of the shared free list of nodes, chained through AStarNode.next; because it is
        /// static, all instances draw from the same list.
        /// </summary>
        private static AStarNode _pool = null;
        /// <summary>
        /// Counts nodes ever pushed onto the free list; once it reaches 3000, DeleteAStarNode stops
        /// pooling nodes.
        /// </summary>
        private static int _poolCount = 0;

        private SceneMap _map;

        private Priority_Queue.FastPriorityQueue<AStarNode> _openSet;
        private Dictionary<int, AStarNode> _closeDic;
        private Dictionary<int, AStarNode> _openDic;

        private double _attackRange;
        private double _areaWeightA;
        private double _areaWeightB;
        private double _areaWeightC;
        private int _gx;
        private int _gy;
        private int _searchCount;

	private double[] _wallValue = null;
	private double _hpPercent = 0.1;//每级的血量比例
	private double _minWallValue = 1.0f;//墙修正值必须大于1
	
        /// <summary>
        /// Neighbour offsets: entries 0 to 3 are the four orthogonal steps and 4 to 7 the
        /// diagonals.
        /// </summary>
        private static readonly int[] _X = { 1, 0, -1, 0, 1, -1, -1, 1 };
        private static readonly int[] _Y = { 0, -1, 0, 1, -1, -1, 1, 1 };
        /// <summary>
        /// Bit added when an orthogonal neighbour has a map node; diagonals add nothing.
        /// </summary>
        private static readonly int[] _W = { 1, 2, 4, 8, 0, 0, 0, 0 };
        /// <summary>
        /// For a diagonal, the two orthogonal bits that flank it; 16 can never be set, so
        /// orthogonal steps are never skipped.
        /// </summary>
        private static readonly int[] _M = { 16, 16, 16, 16, 3, 6, 12, 9 };

        public AStar(int maxSize)
        {
            _openSet = new Priority_Queue.FastPriorityQueue<AStarNode>(maxSize);
            _closeDic = new Dictionary<int, AStarNode>();
            _openDic = new Dictionary<int, AStarNode>();
        }

        /// <summary>
        /// Reuses the head of the free list when there is one, clearing its next link so no stale
        /// parent is kept, and allocates a new node otherwise.
        /// </summary>
        private static AStarNode NewAStarNode(int x, int y, double f, double g, int buildingId = 0)
        {
            AStarNode node = _pool;
            if (node == null)
            {
                return new AStarNode(x, y, f, g, buildingId);
            }
            else
            {
                _pool = _pool.next;
                node.next = null;
                node.Set(x, y, f, g, buildingId);
                return node;
            }
        }

        /// <summary>
        /// Zeros the costs and building id before pushing the node onto the free list; the queue
        /// bookkeeping fields are reset later in Clear.
        /// </summary>
        private static void DeleteAStarNode(AStarNode node)
        {
            if (_poolCount < 3000)
            {
                _poolCount++;
                node.buildingId = 0;
                node.fScore = 0;
                node.gScore = 0;
                node.next = _pool;
                _pool = node;
            }
        }

        public void SetMap(SceneMap map)
        {
            _map = map;
        }
        
        private int GetMapIndex(AStarNode node)
        {
            return GetMapIndex(node.x, node.y);
        }

        private int GetMapIndex(int x, int y)
        {
            return x * 196 + y;
        }

        public void SetGoal(int x, int y)
        {
            _gx = x;
            _gy = y;
        }

        public void SetAttackRange(double atkR)
        {
            _attackRange = atkR;
        }

        public void SetAreaWeightCoeff(double a, double b, double c)
        {
            _areaWeightA = a;
            _areaWeightB = b;
            _areaWeightC = c;
        }

	public void SetWallFixedValue(double[] values)
	{
	    _wallValue = values;
	}

	public void SetHpPercent(double percent)
	{
	    _hpPercent = percent;
	}

	public void SetMinWallValue(double value)
	{
	    _minWallValue = value;
	}
	
        /// <summary>
        /// Seeds a start cell for every non-pass-through cell in the rectangle (sx,sy)-(ex,ey)
        /// whose squared distance to the building rectangle (bsx,bsy)-(bex,bey) is at most the
        /// squared attack range.
        /// </summary>
        public void AddStart(int sx, int sy, int ex, int ey, double g, int buildingId, int bsx, int bsy, int bex, int bey)
        {
            // Squared, so that it can be compared with GetDistance, which also returns a squared
            // distance.
            double r = _attackRange * _attackRange;

            for (int i = sx; i <= ex; i++)
            {
                for (int j = sy; j <= ey; j++)
                {
                    MapNode tn = _map.Get(i, j);
                    if (tn != null && tn.color != MapColor.ColliderPassThrough && GetDistance(i, j, bsx, bsy, bex, bey) <= r)
                    {
                        AddStartPath(i, j, 0, g, buildingId);
                    }
                }
            }
        }

        /// <summary>
        /// Seeds every non-pass-through cell inside the disc of the given radius; radius 1 checks a
        /// 3x3 block and keeps the centre and its four orthogonal neighbours, because the corners
        /// have i*i+j*j = 2 &gt; 1.
        /// </summary>
        public void AddStartRadius(int sx, int sy, int radius, double g, int buildingId)
        {
            int r2 = radius * radius;
            for (int i = -radius; i <= radius; i++)
            {
                for (int j = -radius; j <= radius; j++)
                {
                    if ((i * i + j * j) <= r2)
                    {
                        int nsx = sx + i;
                        int nsy = sy + j;
                        MapNode tn = _map.Get(nsx, nsy);
                        if (tn != null && tn.color != MapColor.ColliderPassThrough)
                        {
                            AddStartPath(nsx, nsy, 0, g, buildingId);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The f argument is ignored; f is recomputed from g plus the heuristic. A cell that is
        /// already open is only overwritten when the new f is lower.
        /// </summary>
        public void AddStartPath(int x, int y, double f, double g, int buildingId)
        {
            MapNode next = _map.Get(x, y);
            if (next == null)
            {
                return;
            }

            g += next.weight;

            // Crowd cost a*n*n + b*n + c for n objects on the cell; for example a=1, b=0.5, c=0.1
            // and n=2 add 4 + 1 + 0.1 = 5.1.
            g += next.objectCount * next.objectCount * _areaWeightA + next.objectCount * _areaWeightB + _areaWeightC;
            
            double ff = g + this.FScore(x, y);

            AStarNode node = null;

            int mapIndex = GetMapIndex(x, y);

            if (_openDic.ContainsKey(mapIndex))
            {
                node = _openDic[mapIndex];
                if (ff < node.fScore)
                {
                    node.Set(x, y, ff, g, buildingId);
                    _openSet.UpdatePriority(node, ff);
                    _searchCount += 1;
                }
            }
            else
            {
                TryResizeOpenSet(2);
                node = NewAStarNode(x, y, ff, g, buildingId);
                _openSet.Enqueue(node, ff);
                _openDic.Add(mapIndex, node);
                _searchCount += 1;
            }
        }

	/// <summary>
	/// FastPriorityQueue has a fixed capacity, so it doubles before each Enqueue when the queue is
	/// already full.
	/// </summary>
	private void TryResizeOpenSet(int times = 2)
	{
	    if (_openSet.Count == _openSet.MaxSize)
	    {
		_openSet.Resize(_openSet.MaxSize * times);
	    }
	}
	
        private double FScore(AStarNode node)
        {
            return FScore(node.x, node.y);
        }

        /// <summary>
        /// Manhattan distance to the goal times 1.4; a cell at (0,0) with the goal at (3,4) scores
        /// 7 * 1.4 = 9.8.
        /// </summary>
        private double FScore(int x, int y)
        {
            return (Math.Abs(x - _gx) + Math.Abs(y - _gy)) * 1.4;
        }

        private bool IsGoal(AStarNode node)
        {
            return (node.x == _gx) && (node.y == _gy);
        }

	/// <summary>
	/// Levels start at 1, so _wallValue must hold at least buildingLevel entries; Clear sets it to
	/// null.
	/// </summary>
	private double GetWallFixedValue(int level)
	{
             return _wallValue[level - 1];
	}

	/// <summary>
	/// For a wall cell, scales the cost by its HP ratio, floored at _hpPercent, then adds the
	/// level's fixed value and keeps the result at least _minWallValue; weight 10, HP 0.05,
	/// _hpPercent 0.1 and a fixed value of 3 give 10*0.1+3 = 4.
	/// </summary>
	private double TryGetWallWeight(MapNode next, double weight)
	{
	    if (next.buildingLevel == 0)
	    {
		return weight;
	    }
		
	    weight *= Math.Max(next.buildingHpPercent, _hpPercent);
	    return Math.Max(Math.Abs(weight + GetWallFixedValue(next.buildingLevel)), _minWallValue);
	}
	
        /// <summary>
        /// Step cost from cur to next. A diagonal adds 0.414 and the weights of any flanking
        /// orthogonal cells that hold a building. Moving within one nonzero building uses the base
        /// cost 1 instead of the cell weight.
        /// </summary>
        private double GetWeight(AStarNode cur, MapNode next)
        {
	    // Search skips a null current cell before calling this, so curMapNode is never null here.
	    MapNode curMapNode = _map.Get(cur.x, cur.y);
	    
            int dis = Math.Abs(cur.x - next.x) + Math.Abs(cur.y - next.y);

            double weight = next.weight;

            double f = 0.0;
            if (dis == 2)
            {
                f = 0.414;

                MapNode temp = _map.Get(next.x, cur.y);
                if (temp != null && temp.buildingId != 0)
                {
                    weight += temp.weight;
                }

                temp = _map.Get(cur.x, next.y);
                if (temp != null && temp.buildingId != 0)
                {
                    weight += temp.weight;
                }
            }

            if (curMapNode.buildingId != next.buildingId)
            {
                return TryGetWallWeight(next, weight + f); // 没开启建筑物下方，用行走的权重值
            }

            if (curMapNode.buildingId == 0)
            {
                return TryGetWallWeight(next, weight + f); // 在非建筑物下行走
            }
			
            return TryGetWallWeight(next, 1.0f + f); // 在开启的建筑物下行走，只能走到旁边的行点，开启的个数权重值不用乘以
        }

        /// <summary>
        /// Returns [searchCount, buildingId, x, y, ...] with the pairs running from the goal back
        /// to a start cell, or [searchCount, 0] when the open set empties without reaching the
        /// goal.
        /// </summary>
        public int[] Search()
        {
            AStarNode node = null;

            while (_openSet.Count > 0)
            {
                AStarNode cur = _openSet.Dequeue();

                int mapIndex = GetMapIndex(cur);

                _openDic.Remove(mapIndex);
                // A closed cell is never reopened, even if a cheaper route to it turns up later.
                _closeDic.Add(mapIndex, cur);

                if (IsGoal(cur))
                {
                    node = cur;
                    break;
                }

		MapNode curMapNode = _map.Get(cur.x, cur.y);
		if (curMapNode == null)
		{
		    continue;
		}
		
                // Collects the orthogonal neighbours that exist, so that each diagonal can test
                // its two flanking cells after them in the loop.
                int bits = 0;
                for (int i = 0; i < 8; i++)
                {
                    int newX = _X[i] + cur.x;
                    int newY = _Y[i] + cur.y;

                    MapNode next = _map.Get(newX, newY);
                    if (next == null)
                    {
                        continue;
                    }

                    bits += _W[i];
                    // A diagonal is skipped when both flanking orthogonal cells have map nodes;
                    // for (1,1) that means mask 9, the cells (1,0) and (0,1).
                    if ((bits & _M[i]) == _M[i])
                    {
                        continue;
                    }
                    
                    mapIndex = GetMapIndex(newX, newY);

                    double g = cur.gScore + GetWeight(cur, next);
                    double f = g + FScore(newX, newY);

                    if (_closeDic.ContainsKey(mapIndex) == false)
                    {
                        if (_openDic.ContainsKey(mapIndex) == false)
                        {
                            var newNode = NewAStarNode(newX, newY, f, g, next.buildingId);
                            // The parent link, followed backwards to build the path.
                            newNode.next = cur;

			    TryResizeOpenSet(2);
                            _openSet.Enqueue(newNode, f);
                            _openDic.Add(mapIndex, newNode);
                            _searchCount += 1;
                        }
                        else
                        {
                            var hi = _openDic[mapIndex];
                            // A cheaper route to an open cell reparents it and moves it up the
                            // queue.
                            if (f < hi.fScore)
                            {
                                hi.fScore = f;
                                hi.gScore = g;
                                hi.next = cur;
                                _openSet.UpdatePriority(hi, f);
                                _searchCount += 1;
                            }
                        }
                    }
                }
            }

            if (node == null)
            {
                return new int[] { _searchCount, 0 };
            }
            else
            {
                int buildingId;
                List<int> path = new List<int>();

                // Walks the parent chain, so the building id that is kept comes from the start
                // node, the last node reached.
                do
                {
                    path.Add(node.x);
                    path.Add(node.y);
                    buildingId = node.buildingId;
                    node = node.next;
                } while (node != null);

                path.Insert(0, buildingId);
                path.Insert(0, _searchCount);

                return path.ToArray();
            }
        }

        /// <summary>
        /// Returns every open and closed node to the pool, then resets the queue bookkeeping of all
        /// pooled nodes so the queue sees them as fresh on reuse.
        /// </summary>
        public void Clear()
        {
            _searchCount = 0;

            foreach (AStarNode node in _openSet)
            {
                DeleteAStarNode(node);
            }
            _openSet.Clear();
            _openDic.Clear();

            foreach (AStarNode node in _closeDic.Values)
            {
                DeleteAStarNode(node);
            }
            _closeDic.Clear();

	    // Wall values must be set again before the next search that meets a wall.
	    _wallValue = null;
	    
            AStarNode p = _pool;
            while (p != null)
            {
                p.QueueIndex = 0;
                p.Priority = 0;
                p.InsertionIndex = 0;
                p = p.next;
            }
        }

        private static double GetDistance(double sx, double sy, double ex, double ey)
        {
            return (sx - ex) * (sx - ex) + (sy - ey) * (sy - ey);
        }

        /// <summary>
        /// Squared distance from a point to the rectangle with corners lb and rt, 0 inside it;
        /// point (0,5) against (2,0)-(4,3) uses corner (2,3), giving 4 + 4 = 8.
        /// </summary>
        private static double GetDistance(double px, double py, double lbx, double lby, double rtx, double rty)
        {
            if (py > rty)
            {
                if (px < lbx)
                {
                    return GetDistance(px, py, lbx, rty);
                }
                else if (px > rtx)
                {
                    return GetDistance(px, py, rtx, rty);
                }
                else
                {
                    return (rty - py) * (rty - py);
                }
            }
            else if (py < lby)
            {
                if (px < lbx)
                {
                    return GetDistance(px, py, lbx, lby);
                }
                else if (px > rtx)
                {
                    return GetDistance(px, py, rtx, lby);
                }
                else
                {
                    return (lby - py) * (lby - py);
                }
            }
            else
            {
                if (px < lbx)
                {
                    return (lbx - px) * (lbx - px);
                }
                else if (px > rtx)
                {
                    return (px - rtx) * (px - rtx);
                }
                else
                {
                    return 0;
                }
            }            
        }

    }
}
