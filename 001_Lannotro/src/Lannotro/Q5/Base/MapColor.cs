namespace Lannotro.Q5.Base
{
	/// <summary>
	/// Integer codes stored in MapNode.color.
	/// </summary>
	public class MapColor
	{
		public const int black = 1001;
		public const int gray = 1002;
		public const int white = 1003;
		public const int red = 1004;
		public const int green = 1005;
		/// <summary>A cell units pass through without stopping; it is no place to start a path.</summary>
		public const int ColliderPassThrough = 1006;
		
		public MapColor(){
		}
	}
}
