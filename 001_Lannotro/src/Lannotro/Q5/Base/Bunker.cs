/*
 * A building that fires from whichever of its six named fire points lies closest to the last
 * position given to SetTargetPosition.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
	public class Bunker : Building
	{
		/// <summary>
		/// Zero until SetTargetPosition is called, so any earlier FireTransform read measures
		/// distances from the world origin.
		/// </summary>
		private Vector3 _targetPos = Vector3.zero;

		private string[] _guaName = new string[]
		{
			"gua_fire1",
			"gua_fire2",
			"gua_fire3",
			"gua_fire4",
			"gua_fire5",
			"gua_fire6"
		};

		public override void SetTargetPosition(Vector3 p)
		{
			this._targetPos = p;
		}

		public override Transform FireTransform
		{
			get
			{
				// The starting bound is a squared distance, so only fire points within about 100
				// units of the target can win. Missing points are skipped, and if none qualifies
				// the model root is returned.
				float num = 9999f;
				Transform result = this._model.transform;
				string[] guaName = this._guaName;
				for (int i = 0; i < guaName.Length; i++)
				{
					string text = guaName[i];
					Transform transform = Util.FindRecursivity(this._model.transform, text);
					if (!(transform == null))
					{
						float sqrMagnitude = (this._targetPos - transform.position).sqrMagnitude;
						if (num > sqrMagnitude)
						{
							result = transform;
							num = sqrMagnitude;
						}
					}
				}
				return result;
			}
		}
	}
}
