/*
 * A landing-area effect that spawns a prefab with a trigger collider, tracks which objects are
 * inside it, and sends their ids as SkillEffectHit callbacks. InitAssetPath must run before Init.
 * Init spawns the prefab, copies its timings from EndEffectInfoBase, hooks the ColliderListener
 * events and places the effect. Update passes the shared Effect gates (pause, finish, delay,
 * PreUpdate), then hits on the first live step and on each beat while _lifeTime lasts. Once
 * _lifeTime runs out, it ends through SufUpdate, OnEndAction and Finish.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
	public class EndBoxEffect : Effect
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
		/// Objects now inside the trigger, keyed by id. Enter and stay add an object if it is
		/// absent, and exit removes it.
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
			_effect = SpawnGameObject(_resourcePath, INIT_POS, INIT_ROT, false, 1);
			_effectInfo = _effect.GetComponent<EffectInfoBase>();
			_endEffectInfo = _effectInfo as EndEffectInfoBase;
			_startHitTime = _endEffectInfo._startHitTime;
			_lifeTime = _endEffectInfo._lifeTime;
			_endHitTime = _endEffectInfo._endHitTime;
			_effectBeat = _endEffectInfo._beat;
			_delayTime = _endEffectInfo._delayTime;
			_colliderListener = _effect.GetComponent<ColliderListener>();
			// The effect is hidden while the delay runs, and Update shows it again once
			// DelayUpdate lets it through.
			_hasDelay = _delayTime > 0f;
			_colliderListener._onTriggerEnterListener = _OnTriggerEnter;
			_colliderListener._onTriggerExitListener = _OnTriggerExit;
			_colliderListener._onTriggerStayListener = _OnTriggerStay;
			Character attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
			Character target = ObjectManager.Instance.GetObject(_targetId) as Character;
			// If the target has gone and the effect has to rotate towards it or stand on it, the
			// effect ends before it is placed.
			if(_targetId != 0 && target == null && (_endEffectInfo._isRotationToTarget || _endEffectInfo._pointion == EffectInfoBase.Positions.Person)){
				Finish();
				return ;
			}
			EffectManager.SetParent(_effect, _effectInfo, target, _position + _offsetPosition, attacker, target, this);
			if(_hasDelay){
				_effect.SetActive(false);
			}

		}

		void _OnTriggerEnter (params object[] args)
		{
			// ColliderListener passes the collider as the first argument.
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

		/// <summary>
		/// Stay adds too, so any object reported inside is in the set by the next hit.
		/// </summary>
		void OnTriggerStay (Collider collider)
		{
			ObjectBase ob =  GetObjectBaseByGameObject (collider.gameObject);
			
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
		/// Queues a SkillEffectHit callback carrying this effect's id. The argument must be an
		/// int[] of object ids.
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
		/// Takes a snapshot of the ids now inside. An empty box gives an empty array, which is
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
			
			
			// The first step after the delay only shows the effect, so hits begin on the next
			// step.
			if (_hasDelay && _effect && !_effect.activeSelf)
			{
				_effect.SetActive(true);
				return;
			}
			
			
			if (!PreUpdate())
			{
				return;
			}

			// For example, with beat 0.5, life 1.2 and 0.1 s steps, there is a hit on the first
			// step and then hits at about 0.5 s and 1.0 s. The first hit does not reset
			// _escapeTime.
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
				// After life runs out, the effect waits for SufUpdate and then ends once.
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
		/// The prefab is detached before despawning, and both references are cleared so a repeated
		/// Destroy skips them.
		/// </summary>
		public override void Destroy ()
		{
	        if (_effect != null)
            {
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
