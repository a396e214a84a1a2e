/*
 * Plain data holder pairing an integer percent with a path string.
 */
namespace Lannotro.Q5.Base
{
	public class BurningConfig
	{
		public int percent;
		public string path;
	}

}
