/*
 * Base class for battle effects that stores placement, attacker and target ids, and countdown
 * timers. It reports lifecycle events by queuing CallbackList entries to CallbackManager: callback
 * id 1 on hit, 2 on end and 3 on finish. Subclasses step the timers through PreUpdate, DelayUpdate
 * and SufUpdate, each of which subtracts FightTime.deltaTime and reports when it reaches zero. On
 * hit, an optional end-animation object plays its EffectEndAnimate, which calls DestroyEffect when
 * it completes. Pause state is mirrored to whatever projectile GetProjectile returns.
 */
using System;
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class Effect : ObjectBase
    {
        protected EffectInfoBase _effectInfo;
        protected Vector3 _position = Vector3.zero;
        protected Vector3 _direction = Vector3.zero;
        protected Vector3 _offsetPosition = Vector3.zero;
        protected int _attackerId;
        protected int _targetId;
        /// <summary>
        /// These countdowns are decremented by FightTime.deltaTime in the update helpers below.
        /// </summary>
        protected float _startHitTime;
        protected float _lifeTime;
        protected float _endHitTime;
        protected bool _finish;
        protected float _delayTime;

        private bool _isPause;

        /// <summary>
        /// Local scale is reset to one after spawning, so the effect starts at unit scale.
        /// </summary>
        protected GameObject SpawnGameObject(string path, Vector3 position, Quaternion rotation, bool isCache = true, int count = 1)
        {
            GameObject go = ioo.resourceManager.SpawnGameObject(path, position, rotation, isCache);
            go.transform.localScale = Vector3.one;
            return go;
        }

        public virtual GameObject GetEndAnimateObject()
        {
            return null;
        }

        protected void DeSpawnGameObject(GameObject go)
        {
            ioo.resourceManager.DeSpawnGameObject(go);
        }

        protected static Character GetObjectBaseByGameObject(GameObject go)
        {
			//按照GameObject往上找，直到取到Character，或者根节点都取不到，则返回一个空
			Transform trans = go.transform;
			while(trans != null)
			{
				Character obj = trans.gameObject.GetComponent<Character>();
				if (obj != null)
				{
					return obj;
				}
				trans = trans.parent;
			}

			return null;
        }

		/// <summary>
		/// 设置默认位置
		/// </summary>
		/// <param name="pos"></param>
        public void SetDefaultPosition(Vector3 pos)
        {
            _position = pos;
        }

		/// <summary>
		/// 设置默认方向
		/// </summary>
		/// <param name="pos"></param>
        public void SetDefaultDirection(Vector3 pos)
        {
            _direction = pos;
        }

		/// <summary>
		/// 设置偏移位置
		/// </summary>
		/// <param name="pos"></param>
		public void SetOffsetPosition(Vector3 pos)
		{
			_offsetPosition = pos;
		}

        public void SetAttackerId(int id)
        {
            _attackerId = id;
        }

        public void SetTargetId(int id)
        {
            _targetId = id;
        }

        /// <summary>
        /// Returns true once the pre-hit delay is at or below zero. For example, a delay of 0.5
        /// with a delta of 0.25 gives false, then true on the next call.
        /// </summary>
        protected bool PreUpdate()
        {
            _startHitTime -= FightTime.deltaTime;
            return _startHitTime <= 0;
        }

        /// <summary>
        /// The value keeps falling on later calls, so once this returns true it stays true.
        /// </summary>
        protected bool DelayUpdate()
        {
            _delayTime -= FightTime.deltaTime;
            return _delayTime <= 0;
        }

        /// <summary>
        /// Works like PreUpdate, but for the time left after the hit.
        /// </summary>
        protected bool SufUpdate()
        {
            _endHitTime -= FightTime.deltaTime;
            return _endHitTime <= 0;
        }

        /// <summary>
        /// The target counts as live while the object manager still returns it as a Character, or
        /// while a non-zero fixed position is set; a position at the origin does not count.
        /// </summary>
        protected bool TargetIsLive()
        {
            Character character = ObjectManager.Instance.GetObject(_targetId) as Character;
            return character != null || _position != Vector3.zero;
        }

        /// <summary>
        /// Queues callback id 1 for this effect, then starts the end animation.
        /// </summary>
        protected override void OnHitAction(System.Object o)
        {
            CallbackList callback = new CallbackList();
            callback.objectId = this.GetId();
            callback.callbackId = 1;
            CallbackManager.instance.AddCallBackItem(callback);
            PlayEndAnimate();
        }

		/// <summary>
		/// 销毁附带end节点的粒子或动画
		/// </summary>
		protected virtual void PlayEndAnimate()
		{
			// Returns early if there is no end object or it has no EffectEndAnimate component.
			GameObject go = GetEndAnimateObject();
			if (go == null)
			{
				return;
			}

            EffectEndAnimate animate = go.GetComponent<EffectEndAnimate>();
			if (animate == null)
			{
				return;
			}

			// The delegate ignores its arguments and calls DestroyEffect; it is handed to
			// StartAnimate as the end callback.
			Util.VoidDelegateXArgs onEndFunc = delegate
			{
				DestroyEffect();
			};
			// An animation that has already started is left alone, so a repeated hit neither
			// restarts it nor attaches a second callback.
			if (animate.IsStarted())
			{
				return;
			}

			animate.StartAnimate(onEndFunc);
		}

        /// <summary>
        /// Acts only when an end-animation object with EffectEndAnimate exists. It then sets both
        /// the end-change and end-destroy states of the projectile to the same flag.
        /// </summary>
        protected virtual void SetProjectleState(bool projectState)
		{
			GameObject go = GetEndAnimateObject();
			if (go == null)
			{
				return;
			}

            EffectEndAnimate animate = go.GetComponent<EffectEndAnimate>();
			if (animate == null)
			{
				return;
			}

            ProjectileBase prefab = GetProjectile();
            if(prefab != null)
            {
                prefab.SetEndChangeState(projectState);
                prefab.SetEndDestroyState(projectState);
            }
		}

        /// <summary>
        /// Queues callback id 2; unlike OnHitAction, it starts no animation.
        /// </summary>
        protected override void OnEndAction(System.Object o)
        {
            CallbackList callback = new CallbackList();
            callback.objectId = this.GetId();
            callback.callbackId = 2;
            CallbackManager.instance.AddCallBackItem(callback);
        }

        protected bool IsFinish()
        {
            return _finish;
        }

        /// <summary>
        /// Sets the finished flag before queuing callback id 3.
        /// </summary>
        protected virtual void Finish()
        {
            _finish = true;
            CallbackList callback = new CallbackList();
            callback.objectId = this.GetId();
            callback.callbackId = 3;
            CallbackManager.instance.AddCallBackItem(callback);
        }

        /// <summary>
        /// Checking IsFinish first stops a later call, such as from the end animation after an
        /// earlier destroy, from queuing callback 3 again.
        /// </summary>
        public virtual void DestroyEffect()
        {
            if (!IsFinish())
            {
                Finish();
            }
        }

        protected virtual bool IsPause()
        {
            return _isPause;
        }

        /// <summary>
        /// The flag is stored here and also passed to the projectile when a subclass provides one.
        /// </summary>
        public virtual void SetPauseState(bool state)
        {
            _isPause = state;

            ProjectileBase prefab = GetProjectile();
            if(prefab != null)
            {
                prefab.SetPauseState(state);
            }
        }

        /// <summary>
        /// The base effect has no projectile; a subclass that overrides this also enables pause and
        /// end-state forwarding.
        /// </summary>
        public virtual ProjectileBase GetProjectile()
        {
            return null;
        }
    }
}
