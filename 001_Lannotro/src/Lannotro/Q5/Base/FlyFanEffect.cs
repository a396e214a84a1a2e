/*
 * Launches a projectile from the attacker toward a target or point and sends, in one callback, the
 * ids of objects inside its trigger volume on the first frame PreUpdate passes. Init wires the fan
 * or plain collider listener and parents the prefab to the attacker. It also turns the box
 * collider to face the destination on the ground plane and sets the projectile's start. InitActive
 * sets the end point, either in Init or when the delay ends. Trigger events keep _ids current.
 * Update sends the single hit and then, once SufUpdate allows, fires the end action and Finish.
 */
using UnityEngine;
using Lannotro.Q5.Base;
using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
    public class FlyFanEffect : Effect
    {
        private FlyFanEffectInfoBase _flyFanEffectInfo;
        private string _resourcePath;
        private GameObject _effect;
        private GameObject _attachObject;
        /// <summary>
        /// Its transform is rotated in Init to face the destination.
        /// </summary>
        private BoxCollider _boxCollider;
        private Dictionary<int, ObjectBase> _ids = new Dictionary<int, ObjectBase>();
        private bool _isHitDone;
        private ProjectileBase _projectcontroller = null;
        private ColliderListener _colliderListener;
        private bool _hasDelay;
        private float _effectBeat;

        public FlyFanEffect() { }

        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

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
            _flyFanEffectInfo = _effectInfo as FlyFanEffectInfoBase;
            _startHitTime = _flyFanEffectInfo._startHitTime;
            _endHitTime = _flyFanEffectInfo._endHitTime;
            _delayTime = _flyFanEffectInfo._delayTime;
            _hasDelay = _delayTime > 0;
            _projectcontroller = _effect.GetComponent<ProjectileBase>();
            _boxCollider = _effect.GetComponent<BoxCollider>();
            // FanColliderListener is preferred and the plain ColliderListener is the fallback;
            // both are read from the effect root, so one must be there or the listener assignments
            // throw.
            _colliderListener = _effect.GetComponent<FanColliderListener>();
            if(null == _colliderListener)
            {
                _colliderListener = _effect.GetComponent<ColliderListener>();
            }
            // The listeners are hooked before the attacker check, so they are set even when Init
            // then finishes.
            _colliderListener._onTriggerEnterListener = _OnTriggerEnter;
            _colliderListener._onTriggerExitListener = _OnTriggerExit;
            _colliderListener._onTriggerStayListener = _OnTriggerStay;

            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            // Finishes when there is no attacker, or when there is neither a target nor a non-zero
            // position to aim at.
            if (attacker == null || ((target == null) && (_position == Vector3.zero)))
            {
                Finish();
                return;
            }

            EffectManager.SetParent(_effect, _effectInfo, attacker, attacker.transform.position, attacker, target, this);
            // The aim points toward the target when there is one and it is not the attacker
            // itself, otherwise toward _position, without the offset. Example: effect at (0,1,0)
            // and target at (3,0,4) give dir (3,-1,4), flattened to (3,0,4).
            Vector3 dir = _position - _effect.transform.position;
            if (target != null && _attackerId != _targetId)
            {
                dir = target.transform.position - _effect.transform.position;
            }
            // Dropping y turns the collider only about the vertical axis.
            _boxCollider.transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
            _projectcontroller.SetStartPosition(_effect.transform.position);

            if (_hasDelay)
            {
                _effect.SetActive(false);
            }
            else
            {
                InitActive();
            }

            SetProjectleState(false);
        }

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

        protected override void OnHitAction(System.Object o)
        {
            var cbList = new CallbackList();
            cbList.objectId = GetId();
            cbList.callbackId = 1;

            int[] ids = (int[])o;
            cbList.parameters = ids;

            CallbackManager.instance.AddCallBackItem(cbList);
        }

        private int[] GetCharacterIdsInBox()
        {
            List<int> l = new List<int>();
            foreach (var v in _ids.Values)
            {
                l.Add(v.GetId());
            }

            return l.ToArray();
        }

        void InitActive()
        {
            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            // Same choice of destination as the aim in Init, but the offset is added here.
            // Example: position (5,0,2) with offset (0,1,0) ends at (5,1,2).
            Vector3 targetLoc = _position;
            if (target != null && _attackerId != _targetId)
            {
                targetLoc = target.transform.position;
            }
            targetLoc += _offsetPosition;
            _projectcontroller.SetEndPosition(targetLoc);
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

            // A hidden effect with no live target finishes before its delay ends.
            if (!_effect.activeSelf && !TargetIsLive())
            {
                Finish();
                return;
            }

            if(!DelayUpdate())
            {
                return;
            }

            // The end point is set in the same frame the prefab is revealed, and that frame goes
            // on to PreUpdate.
            if(_hasDelay && _effect && !_effect.activeSelf)
            {
                _effect.SetActive(true);
                InitActive();
            }

            if (!PreUpdate())
            {
                return;
            }

            // Sent once, with whatever is in the box on the first frame past PreUpdate; an empty
            // box sends an empty array.
            if (!_isHitDone)
            {
                _isHitDone = true;
                OnHitAction(GetCharacterIdsInBox());
            }

            // There is no wait for arrival: SufUpdate is checked in the same frame as the hit, so
            // the effect can end on that frame.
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

        public override void AddAttachObject(GameObject go)
        {
            _attachObject = go;
        }

        public override void Destroy()
        {
            if (_projectcontroller != null)
            {
                // The projectile state is set back to true before the projectile is destroyed.
                SetProjectleState(true);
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
                Object.Destroy(_attachObject);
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
