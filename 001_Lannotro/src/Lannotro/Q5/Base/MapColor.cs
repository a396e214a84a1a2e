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
		
		public MapColor(){
		}
	}
}
