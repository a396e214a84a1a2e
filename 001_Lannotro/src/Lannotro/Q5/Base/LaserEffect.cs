/*
 * Keeps a beam projectile stretched from the attacker to the target's spin transform and fires a
 * hit every attack delay while both exist. Init reads the follow flag from a ProjectileLaser if
 * there is one, checks the attacker and target, parents the prefab to the attacker and hides it
 * when delayed. InitActive sets the beam's ends when the delay ends. Each Update past the gates
 * may turn the attacker toward the target, re-parents the prefab, refreshes both beam ends and
 * adds time toward the next hit. There is no end action; Update finishes the effect when the
 * attacker or target is gone.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class LaserEffect : Effect
    {
        /// <summary>
        /// Squared distance below which the attacker is not turned, so a near-zero direction is not
        /// assigned.
        /// </summary>
        const float kEpsilon = 0.001f;

        private string _resourcePath;
        private GameObject _effect;
        protected ProjectileBase _projectController;
        private GameObject _attachObject;
        private bool _start;
        /// <summary>
        /// Seconds between hits; 1 unless SetAttackDelay changes it.
        /// </summary>
        private float _attackDelay = 1.0f;
        private float _elapseTime;
        /// <summary>
        /// Defaults to true and is replaced by the laser's own flag in Init when the projectile is
        /// a ProjectileLaser.
        /// </summary>
        private bool _attackFollowTarget = true;
        private bool _hasDelay;

        public LaserEffect() { }

        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

        /// <summary>
        /// A value of zero or less makes every counted frame hit.
        /// </summary>
        public void SetAttackDelay(float attackDelay)
        {
            _attackDelay = attackDelay;
        }

        public override void Init(int id)
        {
            base.Init(id);
            _effect = SpawnGameObject(_resourcePath, INIT_POS, INIT_ROT, true);
            _effect.transform.localRotation = Quaternion.identity;
            _effect.transform.localPosition = Vector3.zero;
            _effectInfo = _effect.GetComponent<EffectInfoBase>();
            _projectController = _effect.GetComponent<ProjectileBase>();
            ProjectileLaser laser = _projectController as ProjectileLaser;
            if (laser != null)
            {
                _attackFollowTarget = laser.attackFollowTarget;
            }

            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            if (attacker == null)
            {
                Finish();
                return;
            }

            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            if (target == null)
            {
                Finish();
                return;
            }

            // Timings are read only after both checks pass.
            _delayTime = _effectInfo._delayTime;
            _hasDelay = _delayTime > 0;
            _endHitTime = _effectInfo._endHitTime;
            EffectManager.SetParent(_effect, _effectInfo, attacker, attacker.transform.position, attacker, target, this);
            _start = true;

            if(_hasDelay)
            {
                _effect.SetActive(false);
            }

            SetProjectleState(false);
        }

        /// <summary>
        /// The target is checked again because it may have gone during the delay; the beam starts
        /// from wherever the prefab now sits.
        /// </summary>
        private void InitActive()
        {
            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            if (null == target)
            {
                Finish();
                return;
            }
            _projectController.SetStartPosition(_effect.transform.position);
            _projectController.SetEndPosition(target.SpinTransform.position);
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


            if (!_effect.activeSelf && !TargetIsLive())
            {
                Finish();
                return;
            }

            if (!DelayUpdate())
            {
                return;
            }

            // InitActive may finish the effect here, but this frame still goes on to PreUpdate and
            // the checks below.
            if (_hasDelay && _effect && !_effect.activeSelf)
            {
                _effect.SetActive(true);
                InitActive();
            }

            if (!PreUpdate())
            {
                return;
            }

            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            if (attacker == null)
            {
                Finish();
                return;
            }

            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            if (target == null)
            {
                Finish();
                return;
            }

            // Turns the attacker only when the target is farther than the epsilon; y is cleared so
            // the ActionPart stays level.
            if (_attackFollowTarget)
            {
                Vector3 toTarget = target.transform.position - attacker.transform.position;
                if (toTarget.sqrMagnitude > kEpsilon)
                {
                    toTarget.y = 0;
                    attacker.ActionPart.forward = toTarget;
                }
            }

            // Re-parenting and re-aiming every frame keeps the beam following both characters as
            // they move.
            EffectManager.SetParent(_effect, _effectInfo, attacker, attacker.transform.position, attacker, target, this);
            _projectController.SetStartPosition(_effect.transform.position);
            _projectController.SetEndPosition(target.SpinTransform.position);
            // Example: delay 1.0 at 0.3 per frame hits on the fourth frame at 1.2, then resets to
            // zero, so the 0.2 excess is dropped.
            _elapseTime += FightTime.deltaTime;
            if (_attackDelay <= _elapseTime)
            {
                _elapseTime = 0.0f;
                OnHitAction(null);
            }
        }

        public override void AddAttachObject(GameObject go)
        {
            _attachObject = go;
        }

        public override void Destroy()
        {
            // The UnityEngine.Object truth test also treats an already destroyed component as
            // missing.
            if (_projectController)
            {
                SetProjectleState(true);
                _projectController.Destroy();
                _projectController = null;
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
            return _projectController;
        }
    }
}
