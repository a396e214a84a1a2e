/*
 * Battle helpers: the ground height, read from a scene object named LandAreaPos and cached, and a
 * single-bit mask for a location type.
 */
using UnityEngine;
using Lannotro.Q5.Battle;

namespace Lannotro.Q5.Base
{
	public class BattleUtil
	{
		private static bool _init = false;
	    private static float _landPosY = 0;

	    /// <summary>
	    /// If the object is absent, nothing is cached, so GetLandY returns 0 and the lookup is
	    /// retried on the next call.
	    /// </summary>
	    private static void Init()
        {
            if(!_init)
            {
                var land = GameObject.Find("LandAreaPos");
                if (land)
                {
                    _init = true;
                    _landPosY = land.transform.position.y;
                }
            }
        }

        public static float GetLandY()
        {
            Init();
            return _landPosY;
        }

        /// <summary>
        /// This is an instance method, yet it resets the shared static flag, so the next GetLandY
        /// searches the scene again.
        /// </summary>
        public void Clear()
		{
            _init = false;
		}

		public static int GetAreaMaskByLocationType(ObjectLocationType type)
		{
			// Land and Air each get one bit, shifted by their Const index; any other type returns
			// -1, which has every bit set.
			int result = -1;
			if (type == ObjectLocationType.Land)
			{
				result = 1 << Const.kLandAreaMask;
			}
			else if (type == ObjectLocationType.Air)
			{
				result = 1 << Const.kAirAreaMask;
			}
			return result;
		}
	}
}
