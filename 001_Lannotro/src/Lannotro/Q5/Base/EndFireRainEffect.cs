/*
 * A rain-of-fire area effect. Projectiles are launched at points around _position, and each flies
 * a ParabolaTrajectory to the ground. On landing it shows a landing effect, sends a SkillEffectHit
 * callback holding the landing position, and removes that effect after _endHitTime. Init spawns
 * the base prefab, fires the first projectile and adds an optional circle effect. Each Update
 * advances every projectile and adds a new one on each beat while _lifeTime lasts. The effect ends
 * only when every projectile has finished and SufUpdate allows.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
	public class EndFireRainEffect : Effect
	{
		private float _effectBeat;
		//间隔多久发动一次
		private string _resourcePath;

		private EndFireRainEffectInfo _endEffectInfo;
		private GameObject _effect;

		private GameObject _attachObject;
		private float _escapeTime = 0;

		private GameObject _circleEffect;
		/// <summary>
		/// Also picks the next fixed landing point in turn.
		/// </summary>
		private int _count = 0;
		// 当前的计数
		private List<FireRain> _fireRainList = new List<FireRain> ();

		public void InitAssetPath (string path)
		{
			_resourcePath = path;
		}

		public override GameObject GetEndAnimateObject ()
		{
			return base.GetEndAnimateObject ();
		}

		public override void AddAttachObject (GameObject go)
		{
			_attachObject = go;
		}

		/// <summary>
		/// Clones the given prefab at the given pose through the resource manager, passing _effect
		/// as the first argument.
		/// </summary>
		protected GameObject EffectInstance (GameObject origin, Vector3 pos, Quaternion rot)
		{
			return ioo.resourceManager.CloneInternalPrefab (_effect, origin, pos, rot);
		}

		protected void EffectDestroy (GameObject go)
		{
			GameObject.Destroy (go);
		}

		protected void AddCircleEffect ()
		{
		
			if (_endEffectInfo._circleEffect != null) {
				_circleEffect = EffectInstance (_endEffectInfo._circleEffect, _position, Quaternion.identity);
			}
		}

		/// <summary>
		/// Adds one projectile, or does nothing when no fire-rain prefab is set.
		/// </summary>
		protected void AddFireRain ()
		{
			if (_endEffectInfo._fireRain == null) {
				return;
			}
			Vector3 pos_d = Vector3.zero;

			if (_endEffectInfo._random) {
				// A random point within the radius. For example, with radius 3 and random values
				// 0.5 and 0.25, ra is 1.5 and hu is π/2, giving an offset of (0, 0, 1.5).
				float ra = _endEffectInfo._radius * Random.value;
				float hu = 2 * Mathf.PI * Random.value;
				pos_d = new Vector3 (ra * Mathf.Cos (hu), 0, ra * Mathf.Sin (hu)); 
			} else {
				// Fixed points are used in turn. For example, with 3 points, the fifth projectile
				// (_count 4) uses index 1.
				Vector2 vec = _endEffectInfo._positions [_count % _endEffectInfo._positions.Count];
				pos_d = new Vector3 (vec.x, 0, vec.y); 
			}

			// The launch point is the landing point shifted by the config's _offsetPosition.
			Vector3 pos = _position + _endEffectInfo._offsetPosition + pos_d;
			Vector3 target = _position + pos_d;
			GameObject line = EffectInstance (_endEffectInfo._fireRain, pos, Quaternion.identity);

			FireRain fire = new FireRain ();

			fire.itemFire = line;

			// How long the landing effect stays after impact.
			fire.endTime = _endEffectInfo._endHitTime;

			ParabolaTrajectory parabola = line.GetComponent<ParabolaTrajectory> ();
			parabola.startPosition = pos;
			parabola.targetPosition = target;
			parabola.Init ();
			fire.parabolaControl = parabola;

			_fireRainList.Add (fire);

			_count++;
		}

		public override void Init (int id)
		{
			base.Init (id);
			_effect = SpawnGameObject (_resourcePath, INIT_POS, INIT_ROT, true, 1);
			_effectInfo = _effect.GetComponent<EffectInfoBase> ();
			_endEffectInfo = _effectInfo as EndFireRainEffectInfo;
			_endHitTime = _endEffectInfo._endHitTime;
			_lifeTime = _endEffectInfo._lifeTime;
			_effectBeat = _endEffectInfo._beat;

			Character attacker = ObjectManager.Instance.GetObject (_attackerId) as Character;
			Character target = ObjectManager.Instance.GetObject (_targetId) as Character;
			// If the target has gone and the effect has to stand on it, the effect ends before it
			// is placed.
			if (_targetId != 0 && target == null && _endEffectInfo._pointion == EffectInfoBase.Positions.Person) {
				Finish ();
				return;
			}
			EffectManager.SetParent (_effect, _effectInfo, target, _position, attacker, target, this);

			AddFireRain ();
			AddCircleEffect ();
		}

		protected override void OnHitAction (object o)
		{
			
			CallbackList callBack = new CallbackList ();

			callBack.objectId = GetId ();
			callBack.callbackId = (int)CallbackManager.CallBackFuctionId.SkillEffectHit; //函数id
			callBack.parameters = (int[])o;
			
			CallbackManager.instance.AddCallBackItem (callBack); //添加

		}

		//检测是否到达了循环时间，是则下发
		private void CheckCreateEndEffectLifeTime ()
		{
			// Each projectile is flying (hit false), landed and counting down endTime, or
			// finished.
			for (int i = 0; i < _fireRainList.Count; i++) {
				FireRain fire = _fireRainList [i];
				if (fire.finish) {
					continue;
				}

				// The projectile counts as landed once its parabola stops running.
				if (!fire.hit && !fire.parabolaControl.isRunning) {
					fire.hit = true;
					GameObject endItem = EffectInstance (_endEffectInfo._endEffect, fire.parabolaControl.targetPosition, Quaternion.identity);
					fire.itemEnd = endItem;
					Vector3 p = fire.parabolaControl.targetPosition;

					// The landing position is sent as thousandths, truncated. For example,
					// (1.2345, 0, -2.5) is sent as 1234, 0, -2500.
					OnHitAction (new int[] { (int)(p.x * 1000), (int)(p.y * 1000), (int)(p.z * 1000) });

					fire.parabolaControl = null;
					EffectDestroy (fire.itemFire);
					fire.itemFire = null;
				}

				// The countdown starts on the landing step itself.
				if (fire.hit && !fire.finish) {
					fire.endTime -= FightTime.deltaTime;
				}

				if (fire.endTime < 0f) {
					fire.finish = true;
					EffectDestroy (fire.itemEnd);
					fire.itemEnd = null;
				}
			}

		}

		/// <summary>
		/// An empty list counts as finished, so an effect with no projectile prefab can end at
		/// once.
		/// </summary>
		private bool AllFinish () {
			for (int i = 0; i < _fireRainList.Count; i++) {
				FireRain fire = _fireRainList [i];

				if (!fire.finish) {
					return false;
				}
			}
			return true;
		}

		public void Update ()
		{
			if (IsPause ()) {
				return;
			}
			if (IsFinish ()) {
				return;
			}
			if (!DelayUpdate ()) {
				return;
			}

			if (!PreUpdate ()) {
				return;
			}

			CheckCreateEndEffectLifeTime ();

			// For example, with beat 0.5 and life 2, the projectile from Init is followed by one
			// more about every 0.5 s until life runs out.
			if (_lifeTime >= 0) {
				_escapeTime += FightTime.deltaTime;
				_lifeTime -= FightTime.deltaTime; 
				if (_effectBeat > 0 && _escapeTime >= _effectBeat) {
					_escapeTime -= _effectBeat;
					AddFireRain ();
				}
			} 

			// The effect keeps running after its life is over until every landing effect has been
			// removed.
			if (!AllFinish()){
				return;
			}

			if (!SufUpdate ()) {
				return;
			}

			if (!IsFinish ()) {
				OnEndAction (null);
				Finish ();
			}
		}

		/// <summary>
		/// The base prefab is despawned and the circle and attached objects are destroyed before
		/// the list is cleared.
		/// </summary>
		public override void Destroy ()
		{
			if (_effect != null) {
				_effect.transform.SetParent (null);
				DeSpawnGameObject (_effect);
				_effect = null;
			}
			if (_circleEffect != null) {
				_circleEffect.transform.SetParent (null);
				EffectDestroy (_circleEffect);
			}
			if (_attachObject != null) {
				GameObject.Destroy (_attachObject);
				_attachObject = null;
			}
			_fireRainList.Clear ();
			base.Destroy ();
		}

		/// <summary>
		/// Per-projectile state. itemFire is dropped on landing, and itemEnd is dropped once
		/// endTime runs out.
		/// </summary>
		private class FireRain
		{
			public GameObject itemFire;
			public GameObject itemEnd;
			public ParabolaTrajectory parabolaControl;
			public bool finish = false;
			public bool hit = false;
			public float endTime = 1f;
		}
	}
}
