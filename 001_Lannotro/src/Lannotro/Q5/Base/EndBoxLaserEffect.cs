/*
 * Spawns a trigger-collider prefab, tracks the objects inside it and sends their ids as
 * SkillEffectHit callbacks. It hits once on the first live step and again on each _beat while
 * _lifeTime lasts. InitAssetPath must run before Init. Update passes the pause, finish, delay and
 * PreUpdate gates, and shows a delayed effect on its first step after the delay. It then ends
 * through SufUpdate, OnEndAction and Finish. Destroy despawns the prefab and destroys any attached
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
	/// <summary>
	/// Laser variant of the box area effect. It starts at the attacker's position, points along
	/// _direction, and is hidden while its delay runs.
	/// </summary>
	public class EndBoxLaserEffect : Effect
	{
		private EndEffectInfoBase _endEffectInfo;
		private float _escapeTime = 0;
		private bool onlyOneHit = false;
		private float _effectBeat = 0;
		private string _resourcePath;
		private GameObject _effect;
		private GameObject _attachObject;
		private ColliderListener _colliderListener;
		/// <summary>
		/// Ids of objects inside the beam. Enter and stay add an object if it is absent, and exit
		/// removes it.
		/// </summary>
		private Dictionary<int, ObjectBase> _ids = new Dictionary<int, ObjectBase>();
		private bool _hasDelay;

		public void InitAssetPath (string path)
		{
			_resourcePath = path;
		}

        
		public override void Init(int id)
		{
			base.Init(id);
			_effect = SpawnGameObject(_resourcePath, INIT_POS, INIT_ROT, true, 1);
			_effectInfo = _effect.GetComponent<EffectInfoBase>();
			_endEffectInfo = _effectInfo as EndEffectInfoBase;
			_startHitTime = _endEffectInfo._startHitTime;
			_lifeTime = _endEffectInfo._lifeTime;
			_endHitTime = _endEffectInfo._endHitTime;
			_effectBeat = _endEffectInfo._beat;
			_delayTime = _endEffectInfo._delayTime;
			// Read here, before placement, so the hide step at the end of Init knows whether to
			// hide the effect.
			_hasDelay = _delayTime > 0f;
			_colliderListener = _effect.GetComponent<ColliderListener>();
			_colliderListener._onTriggerEnterListener = _OnTriggerEnter;
			_colliderListener._onTriggerExitListener = _OnTriggerExit;
			_colliderListener._onTriggerStayListener = _OnTriggerStay;
			Character attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
			Character target = ObjectManager.Instance.GetObject(_targetId) as Character;
			// With no attacker the effect ends at once, as it stands at the attacker's position.
			if (attacker == null)
			{
				Finish();
				return;
			}
			// Placement uses the attacker's position plus the offset, not _position.
			EffectManager.SetParent(_effect, _effectInfo, target, attacker.transform.position + _offsetPosition, attacker, target, this);
			// Points the effect's forward axis along _direction in world space, with world up as
			// up.
			_effect.transform.rotation = Quaternion.LookRotation(_direction);
			// Hidden until the delay has run out; Update turns it back on.
			if(_hasDelay){
				_effect.SetActive(false);
			}

		}

		void _OnTriggerEnter (params object[] args)
		{
			// ColliderListener hands the collider over as the first argument.
			OnTriggerEnter (args[0] as Collider);
		}

		void _OnTriggerExit (params object[] args)
		{
			OnTriggerExit (args[0] as Collider);
		}

		void _OnTriggerStay (params object[] args)
		{
			OnTriggerStay (args[0] as Collider);
		}

		void OnTriggerEnter(Collider collision)
		{
			ObjectBase ob =  GetObjectBaseByGameObject (collision.gameObject);
			
			if (ob != null && !_ids.ContainsKey (ob.GetId ())) {
				_ids.Add (ob.GetId (), ob);
			}
		}

		void OnTriggerStay (Collider collider)
		{
			ObjectBase ob =  GetObjectBaseByGameObject (collider.gameObject);
			
			// Stay adds too, so objects reported inside are in the set by the next hit.
			if (ob != null && !_ids.ContainsKey (ob.GetId ())) {
				_ids.Add (ob.GetId (), ob);
			}
		}

		void OnTriggerExit (Collider collision)
		{
			ObjectBase ob =  GetObjectBaseByGameObject (collision.gameObject);
			
			if (ob != null && _ids.ContainsKey (ob.GetId ())) {
				_ids.Remove (ob.GetId ());
			}
		}

		/// <summary>
		/// Each hit is queued as a SkillEffectHit callback tagged with this effect's id. The ids
		/// must come as an int[].
		/// </summary>
		protected override void OnHitAction(object o)
        {
			
			CallbackList callBack = new CallbackList ();

			callBack.objectId = GetId();
			callBack.callbackId = (int)CallbackManager.CallBackFuctionId.SkillEffectHit;//函数id
			callBack.parameters = (int[])o;
			
			CallbackManager.instance.AddCallBackItem (callBack);//添加

		}

		/// <summary>
		/// A copy of the current ids. When the beam is empty it gives an empty array, which is
		/// still sent.
		/// </summary>
		int[] GetCharacterIdsInBox () {
			List<int>ids = new List<int>();

			foreach (ObjectBase ob in _ids.Values) {
				ids.Add ( ob.GetId ());
			}
		
			return ids.ToArray ();
		}
		
		
		public void Update()
        {
						
			if (IsPause())
			{
				return;
			}
			
			if (IsFinish())
			{
				return;
			}
			
			if (!DelayUpdate())
			{
				return;
			}
			
			
			// This step only reveals the effect, so hits start on the next one.
			if (_hasDelay && _effect && !_effect.activeSelf)
			{
				_effect.SetActive(true);
				return;
			}
			
			if (!PreUpdate())
			{
				return;
			}
			
			// For example, with beat 0.3, life 0.6 and 0.1 s steps, there is a hit on the first
			// step and then hits at about 0.3 s and 0.6 s. The first hit leaves _escapeTime
			// running.
			if(_lifeTime >= 0)
			{
                _escapeTime += FightTime.deltaTime;
				_lifeTime -= FightTime.deltaTime; 
				if (_effectBeat > 0) {

					if (!onlyOneHit) {
						onlyOneHit = true;
						OnHitAction (GetCharacterIdsInBox ());
					}
					
					if (_escapeTime >= _effectBeat) {
						_escapeTime -= _effectBeat;
						OnHitAction (GetCharacterIdsInBox ());
					}
				} else if (!onlyOneHit) {
					onlyOneHit = true;
					OnHitAction (GetCharacterIdsInBox ());
				}
			}
			else
			{
				// Once life is over, the effect waits for SufUpdate, then calls OnEndAction and
				// Finish, guarded so they run only once.
				if (!SufUpdate())
				{
					return;
				}
				if(!IsFinish()){
					OnEndAction(null);
					Finish();
				}
			}
		}

		public override void AddAttachObject (GameObject go)
		{
			_attachObject = go;
		}

		/// <summary>
		/// Both references are cleared, so a second Destroy skips them.
		/// </summary>
		public override void Destroy ()
		{
			if (_effect != null)
			{
			    //脱离父物体，如果受击者被销毁，特效也会被销毁，因为包含销毁动画，提前脱离特效进行摧毁
			    _effect.transform.SetParent(null);

                DeSpawnGameObject(_effect);

                _effect = null;
            }
			if (_attachObject != null)
			{
				Object.Destroy (_attachObject);
			    _attachObject = null;
			}
            
            base.Destroy ();

		}
	}
}
