/*
 * A cast effect bound to an attacking character. InitAssetPath must come before Init, which spawns
 * the prefab under this object, copies its timings, points the attacker at the target or the
 * stored position, and hides the prefab while a delay is pending. Update waits out pause, delay
 * and the base pre-checks, counts the lifetime down on fight time, then finishes once SufUpdate
 * allows it. Destroy hands back the spawned prefab and destroys any attached object before the
 * base cleanup.
 */
using System;
using UnityEngine;

namespace Lannotro.Q5.Base
{
	public class CastEffect : Effect
	{
		private CastEffectInfoBase _castEffectInfo;

		private string _resourcePath;

		private GameObject _effect;

		private GameObject _attachObject;

		private bool _hasDelay;

		public void InitAssetPath(string path)
		{
			this._resourcePath = path;
		}

		public override void Init(int id)
		{
			base.Init(id);
			this._effect = base.SpawnGameObject(this._resourcePath, ObjectBase.INIT_POS, ObjectBase.INIT_ROT, true, 1);
			this._effect.transform.SetParent(base.transform);
			this._effect.transform.localPosition = Vector3.zero;
			this._effect.transform.localRotation = Quaternion.identity;
			// The prefab must carry a CastEffectInfoBase, because every timing below is read
			// through that cast.
			this._effectInfo = this._effect.GetComponent<EffectInfoBase>();
			this._castEffectInfo = (this._effectInfo as CastEffectInfoBase);
			this._startHitTime = this._castEffectInfo._startHitTime;
			this._lifeTime = this._castEffectInfo._lifeTime;
			this._endHitTime = this._castEffectInfo._endHitTime;
			this._delayTime = this._castEffectInfo._delayTime;
			this._hasDelay = (this._delayTime > 0f);
			// Without a live attacking Character the effect ends at once and nothing is
			// positioned.
			Character character = ObjectManager.Instance.GetObject(this._attackerId) as Character;
			if (character == null)
			{
				this.Finish();
				return;
			}
			Vector3 vector;
			Character character2 = ObjectManager.Instance.GetObject(this._targetId) as Character;
			if (character2 != null)
			{
				vector = character2.transform.position;
			}
			else
			{
				vector = this._position;
			}
			// Tells the attacker where it is aiming before the effect is placed and rotated.
			character.SetTargetPosition(vector);
			EffectManager.SetParent(base.gameObject,this._effectInfo, character, character.transform.position, character, character2, this);
			base.gameObject.transform.rotation = character.transform.rotation;
			if (this._castEffectInfo._rotateToTarget)
			{
				this._effect.transform.LookAt(vector);
			}
			if (this._hasDelay)
			{
				// With a delay the prefab starts hidden; Update shows it once DelayUpdate lets a
				// frame through.
				this._effect.SetActive(false);
			}
		}

		/// <summary>
		/// Makes sure Finish runs even when the object is destroyed in the middle of the effect.
		/// </summary>
		private void OnDestroy()
		{
			if (!this.IsFinish())
			{
				this.Finish();
			}
		}

		public void Update()
		{
			if (this.IsPause())
			{
				return;
			}
			if (this.IsFinish())
			{
				return;
			}
			if (!this.DelayUpdate())
			{
				return;
			}
			if (this._hasDelay)
			{
				if (this._effect && !this._effect.activeSelf)
				{
					this._effect.SetActive(true);
				}
			}
			if (!this.PreUpdate())
			{
				return;
			}
			// The lifetime uses up whole frames: while any remains, SufUpdate and Finish wait for
			// a later frame.
			if (this._lifeTime > 0f)
			{
				this._lifeTime -= FightTime.deltaTime;
				return;
			}
			if (!this.SufUpdate())
			{
				return;
			}
			if (!this.IsFinish())
			{
				this.Finish();
			}
		}

		public override void AddAttachObject(GameObject go)
		{
			this._attachObject = go;
		}

		public override void Destroy()
		{
			if (this._effect && this._effect != null)
			{
				// Detached before it is handed back, so it no longer hangs under this object.
				this._effect.transform.SetParent(null);
				base.DeSpawnGameObject(this._effect);
				this._effect = null;
			}
			if (this._attachObject != null)
			{
				UnityEngine.Object.Destroy(this._attachObject);
				this._attachObject = null;
			}
			base.Destroy();
		}
	}
}
