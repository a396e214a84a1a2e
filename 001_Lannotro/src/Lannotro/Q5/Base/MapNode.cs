/*
 * Holds one map cell: colour value, weight, building fields, object count and grid coordinates.
 */
namespace Lannotro.Q5.Base
{
	public class MapNode
	{
		public int color;
        public int weight;
        public int buildingId;
        public int buildingLevel;
        public int x;
        public int y;
        public int objectCount;
        public double buildingHpPercent;

		public MapNode()
		{
		}
	}
}
