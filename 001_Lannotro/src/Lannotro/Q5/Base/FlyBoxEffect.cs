/*
 * Flies a projectile from the attacker toward a point. Every frame until the projectile reaches
 * its end, it reports the ids of objects inside its trigger volume as hits. Init reads timings and
 * resolves the destination: the given position, or the target's position for the Target type, plus
 * the offset. InitActive runs in Init or when the delay ends; it parents the prefab to the
 * attacker, aims the ProjectileBase on the ground plane and hooks the ColliderListener callbacks.
 * Trigger enter and stay add objects to _ids, and exit removes them. Update queues a callback with
 * the ids in the box every frame until isHitPoint, then ends once SufUpdate allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lannotro.Q5.Base;

namespace Lannotro.Q5.Base
{
    /// <summary>
    /// Init changes behaviour only for Target; any other value keeps the given position as the
    /// destination.
    /// </summary>
    public static class FlyBoxEffectType
    {
        public static int None = 0;
        public static int Direct = 1;               //表示在角色脚下
        public static int Target = 2;               //表示在被攻击目标脚下
    }

    public class FlyBoxEffect : Effect
    {
        private FlyBoxEffectInfoBase _flyBoxEffectInfo;

        /// <summary>
        /// Objects currently inside the trigger, keyed by id; each id is added at most once and
        /// removed on exit.
        /// </summary>
        private Dictionary<int, ObjectBase> _ids = new Dictionary<int, ObjectBase>();

        private string _resourcePath;
        private GameObject _effect;
        /// <summary>
        /// Set only when Init gets past its attacker and target checks; Update does nothing before
        /// that.
        /// </summary>
        private bool _start;
        private GameObject _attachObject;
        private ColliderListener _colliderListener;
        /// <summary>
        /// Becomes true once the projectile reports isHitPoint; until then Update sends a hit every
        /// frame.
        /// </summary>
        private bool _isHitDone;
        private int _effectType = FlyBoxEffectType.None;
        private ProjectileBase _projectcontroller = null;
        /// <summary>
        /// Destination whose y is later replaced by the projectile's start height.
        /// </summary>
        private Vector3 _targetPos = Vector3.zero;
        private bool _hasDelay;

        public FlyBoxEffect() { }

        public void SetEffectType(int type)
        {
            _effectType = type;
        }

        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

        /// <summary>
        /// Returns the projectile's main object, or null when the prefab has no ProjectileBase.
        /// </summary>
        public override GameObject GetEndAnimateObject()
        {
            if (_projectcontroller != null)
            {
                return _projectcontroller.GetMainObject();
            }
            return null;
        }

        public override void Init(int id)
        {
            base.Init(id);
            _effect = SpawnGameObject(_resourcePath, INIT_POS, INIT_ROT, true);
            _effectInfo = _effect.GetComponent<EffectInfoBase>();
            _flyBoxEffectInfo = _effectInfo as FlyBoxEffectInfoBase;
            _delayTime = _flyBoxEffectInfo._delayTime;
            _hasDelay = _delayTime > 0;
            _endHitTime = _flyBoxEffectInfo._endHitTime;
            _projectcontroller = _effect.GetComponent<ProjectileBase>();

            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            if (attacker == null)
            {
                Finish();
                return;
            }

            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            // Example: position (5,0,2) with offset (0,1,0) gives a destination of (5,1,2) for
            // None or Direct. With Target, a missing target finishes the effect; otherwise the
            // target's current position replaces the position.
            _targetPos = _position;
            if (_effectType == FlyBoxEffectType.Target)
            {
                if (target == null)
                {
                    Finish();
                    return;
                }

                _targetPos = target.transform.position;
            }

            _targetPos += _offsetPosition;
            _start = true;
            _isHitDone = false;

            if(_hasDelay)
            {
                _effect.SetActive(false);
            }

            SetProjectleState(false);
            // With a delay, InitActive waits for Update, so the trigger listeners are not hooked
            // and no ids are gathered while the prefab is hidden.
            if(!_hasDelay)
            {
                InitActive();
            }
        }

        /// <summary>
        /// These adapters match the ColliderListener callback shape; the first argument is cast to
        /// Collider, and the cast throws if it is anything else.
        /// </summary>
        void _OnTriggerEnter(params System.Object[] args)
        {
            OnTriggerEnter((Collider)args[0]);
        }

        void _OnTriggerExit(params System.Object[] args)
        {
            OnTriggerExit((Collider)args[0]);
        }

        void _OnTriggerStay(params System.Object[] args)
        {
            OnTriggerStay((Collider)args[0]);
        }

        void OnTriggerEnter(Collider collision)
        {
            // Colliders that map to no ObjectBase are ignored.
            ObjectBase attackerBase = GetObjectBaseByGameObject(collision.gameObject);
            if (attackerBase == null)
                return;

            if (!_ids.ContainsKey(attackerBase.GetId()))
            {
                _ids.Add(attackerBase.GetId(), attackerBase);
            }
        }

        void OnTriggerStay(Collider collider)
        {
            ObjectBase attackerBase = GetObjectBaseByGameObject(collider.gameObject);
            if (attackerBase == null)
                return;

            // Stay also adds objects that were already inside before the listener was hooked; the
            // ContainsKey check keeps repeated stay events from adding duplicates.
            if (!_ids.ContainsKey(attackerBase.GetId()))
            {
                _ids.Add(attackerBase.GetId(), attackerBase);
            }
        }

        void OnTriggerExit(Collider collision)
        {
            ObjectBase attackerBase = GetObjectBaseByGameObject(collision.gameObject);
            if (attackerBase == null)
                return;

            if (_ids.ContainsKey(attackerBase.GetId()))
            {
                _ids.Remove(attackerBase.GetId());
            }
        }

        /// <summary>
        /// Queues callback id 1 for this effect with the ids as parameters; the argument is cast
        /// straight to int[], so it must be an int array or null.
        /// </summary>
        protected override void OnHitAction(System.Object o)
        {
            var cbList = new CallbackList();
            cbList.objectId = GetId();
            cbList.callbackId = 1;

            int[] ids = (int[])o;
            cbList.parameters = ids;

            CallbackManager.instance.AddCallBackItem(cbList);
        }

        /// <summary>
        /// Copies the ids into a new array, so later trigger events do not change what the callback
        /// holds; an empty box yields an empty array, not null.
        /// </summary>
        private int[] GetCharacterIdsInBox()
        {
            List<int> l = new List<int>();
            foreach (var v in _ids.Values)
            {
                l.Add(v.GetId());
            }
            return l.ToArray();
        }

        /// <summary>
        /// The attacker is checked again because, with a delay, it may have gone since Init.
        /// </summary>
        void InitActive()
        {
            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            if (attacker == null)
            {
                Finish();
                return;
            }
            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            // The prefab is placed at the attacker's position, and the projectile starts from
            // wherever that puts the effect.
            EffectManager.SetParent(_effect, _effectInfo, attacker, attacker.transform.position, attacker, target, this);

            Vector3 pos = _effect.transform.position;

            _projectcontroller.SetStartPosition(pos);
            // The end point keeps the start height so the box travels level. Example: start
            // (0,1.2,0) and destination (5,0,2) give an end point of (5,1.2,2).
            Vector3 targetLoc = new Vector3(_targetPos.x, pos.y, _targetPos.z);
            _projectcontroller.SetEndPosition(targetLoc);

            var obj = _projectcontroller.GetMainObject();
            // The listener is read from the projectile's main object, not the effect root.
            _colliderListener = obj.GetComponent<ColliderListener>();
            _colliderListener._onTriggerEnterListener = _OnTriggerEnter;
            _colliderListener._onTriggerExitListener = _OnTriggerExit;
            _colliderListener._onTriggerStayListener = _OnTriggerStay;
        }

        public void Update()
        {
            if (IsPause())
            {
                return;
            }

            if (!_start)
            {
                return;
            }

            if (IsFinish())
            {
                return;
            }

            // A hidden effect whose target is no longer alive finishes without waiting out its
            // delay.
            if(!_effect.activeSelf && !TargetIsLive())
            {
                Finish();
                return;
            }

            if(!DelayUpdate())
            {
                return;
            }

            // The prefab is revealed and activated together; InitActive may finish the effect when
            // the attacker is gone, and the frame then stops.
            if(_hasDelay && _effect && !_effect.activeSelf)
            {
                _effect.SetActive(true);
                InitActive();
                if (IsFinish())
                {
                    return;
                }
            }

            if (!PreUpdate())
            {
                return;
            }

            if (!_isHitDone)
            {
                // The hit is sent before isHitPoint is checked, so the frame that reaches the end
                // still reports the box contents.
                OnHitAction(GetCharacterIdsInBox());
                if (_projectcontroller.isHitPoint)
                {
                    _isHitDone = true;
                }
            }
            else
            {
                // After the hit point, the effect waits for SufUpdate before firing the end action
                // and finishing.
                if (!SufUpdate())
                {
                    return;
                }

                if (!IsFinish())
                {
                    OnEndAction(null);
                    Finish();
                }
            }
        }

        public override void AddAttachObject(GameObject go)
        {
            _attachObject = go;
        }

        public override void Destroy()
        {
            // The projectile is destroyed before the prefab it lives on is despawned.
            if (_projectcontroller != null)
            {
                _projectcontroller.Destroy();
                _projectcontroller = null;
            }

            if (_effect != null)
            {
                _effect.transform.SetParent(null);
                DeSpawnGameObject(_effect);
                _effect = null;
            }

            if (_attachObject != null)
            {
                UnityEngine.Object.Destroy(_attachObject);
                _attachObject = null;
            }

            base.Destroy();
        }

        public override ProjectileBase GetProjectile()
        {
            return _projectcontroller;
        }
    }
}
