/*
 * Stores a fixed 196 by 196 grid of MapNode cells that fills lazily. Every setter goes through
 * GetMapNode, which creates the node the first time a cell is touched and stamps its coordinates.
 * The setter then overwrites one field, or all of them. Get only reads, so a cell no setter has
 * touched stays null. On the setter path, coordinates outside 0..195 also make the array index
 * throw.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
	public class SceneMap
	{
	    public const int kLength = 196;
		public const int kWidth = 196;
		
		/// <summary>
		/// Indexed [x, y], with x running along kLength and y along kWidth; every entry starts
		/// null.
		/// </summary>
		private MapNode[,] _map;
		public SceneMap(){
			_map = new MapNode[SceneMap.kLength, SceneMap.kWidth];
		}

		/// <summary>
		/// Writes x and y once, on creation, so the setters after it only ever change the other
		/// fields.
		/// </summary>
		private MapNode GetMapNode(int x,int y)
		{
		    Debug.Assert(x >= 0 && x < SceneMap.kLength);
            Debug.Assert(y >= 0 && y < SceneMap.kWidth);
            var mapNode = _map[x, y];
            if(mapNode == null)
            {
                mapNode = new MapNode();
                _map[x, y] = mapNode;
                mapNode.x = x;
                mapNode.y = y;
            }

		    return mapNode;
		}

		/// <summary>
		/// Overwrites every field except x and y in one call. The parameter order puts objectCount
		/// before buildingLevel, unlike the field order.
		/// </summary>
		public void Set(int x,int y,int color, int weight, int buildingId, int objectCount, int buildingLevel, double bHpPercent)
		{
            var mapNode = GetMapNode(x, y);
			mapNode.color = color;
			mapNode.weight = weight;
			mapNode.buildingId = buildingId;
			mapNode.objectCount = objectCount;
			mapNode.buildingLevel = buildingLevel;
			mapNode.buildingHpPercent = bHpPercent;
		}

		public void SetColor(int x,int y,int color)
		{
            var mapNode = GetMapNode(x, y);
            mapNode.color = color;
		}

		public void SetWeight(int x,int y,int weight)
		{
            var mapNode = GetMapNode(x, y);
            mapNode.weight = weight;
		}

		public void SetBuildingId(int x,int y,int buildingId)
		{
            var mapNode = GetMapNode(x, y);
            mapNode.buildingId = buildingId;
		}

	    public void SetBuildingLevel(int x, int y, int buildingLevel)
	    {
            var mapNode = GetMapNode(x, y);
            mapNode.buildingLevel = buildingLevel;
	    }

	    public void SetObjectCount(int x, int y, int objectCount)
	    {
            var mapNode = GetMapNode(x, y);
            mapNode.objectCount = objectCount;
	    }

	    public void SetBuildingHpPercent(int x, int y, double percent)
		{
            var mapNode = GetMapNode(x, y);
            mapNode.buildingHpPercent = percent;
		}

        /// <summary>
        /// Returns null for a cell that no setter has touched yet, or one off the map. Unlike the
        /// setters, it never creates a node.
        /// </summary>
        public MapNode Get(int x, int y)
        {
            if (x < 0 || x >= SceneMap.kLength || y < 0 || y >= SceneMap.kWidth) return null;
            return _map[x, y];
        }
	}
}
