/*
 * Fires a single-target projectile from the attacker toward the target's spin transform, or toward
 * a fixed position when there is no target. It reports one hit when the projectile arrives. Init
 * spawns the prefab, resets it and either activates it at once or hides it for the delay.
 * InitActive computes the destination, tells the attacker where it aims, parents the prefab and
 * sets the projectile's start and end. Update waits for isHitPoint, then fires the end action once
 * SufUpdate allows. LeaveScene lets the projectile play its destroy sequence before Destroy runs.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class FlyEffect : Effect
    {
        private FlyEffectInfoBase _flyEffectInfo;

        private string _resourcePath;
        private GameObject _effect;
        private bool _start;
        private GameObject _attachObject;
        /// <summary>
        /// Protected, so derived classes can read the projectile and the hit flag.
        /// </summary>
        protected ProjectileBase _projectcontroller;
        protected bool _isHitDone;

        public FlyEffect() { }

        public override GameObject GetEndAnimateObject()
        {
            if (_projectcontroller != null)
            {
                return _projectcontroller.GetMainObject();
            }
            return null;
        }

        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

        public override void Init(int id)
        {
            base.Init(id);
            _effect = SpawnGameObject(_resourcePath, INIT_POS, INIT_ROT, true);
            // Local rotation and position are zeroed before parenting, so the prefab starts from a
            // known pose.
            _effect.transform.localRotation = Quaternion.identity;
            _effect.transform.localPosition = Vector3.zero;
            _effectInfo = _effect.GetComponent<EffectInfoBase>();
            // Debug.Assert only logs; a missing EffectInfoBase still makes the reads of
            // _effectInfo below throw.
            Debug.Assert(_effectInfo != null, _resourcePath + " " + " effect info is nil");
            _projectcontroller = _effect.GetComponent<ProjectileBase>();
            _isHitDone = false;
            _delayTime = _effectInfo._delayTime;
            _endHitTime = _effectInfo._endHitTime;

            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            if (attacker == null)
            {
                Finish();
                return;
            }

            _start = true;


            // A delay of zero or less activates the projectile now; a positive delay hides it and
            // Update activates it later.
            if (_delayTime <= 0)
            {
                InitActive();
            }
            else
            {
                _effect.SetActive(false);
            }

            SetProjectleState(false);
        }

        private void InitActive()
        {
            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            Vector3 tLoc = Vector3.zero;
            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            // The target's spin transform is used when the target exists; otherwise _position is
            // used, and a zero position counts as no destination and finishes the effect.
            if (target != null)
            {
                Debug.Assert(target.SpinTransform != null, "target spin tran in nil " + target.GetId());
                tLoc = target.SpinTransform.position;
            }
            else
            {
                if (_position == Vector3.zero)
                {
                    Finish();
                    return;
                }
                else
                {
                    tLoc = _position;
                }
            }

            // The attacker is checked after the destination, and either failure ends the effect
            // before anything is parented.
            if (attacker == null)
            {
                Finish();
                return;
            }

            tLoc += _offsetPosition;
            // The attacker is told the final aim point, offset included.
            attacker.SetTargetPosition(tLoc);
            EffectManager.SetParent(_effect, _effectInfo, attacker, attacker.transform.position, attacker, target, this);
            _projectcontroller.SetStartPosition(_effect.transform.position);
            _projectcontroller.SetEndPosition(tLoc);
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


            if (!DelayUpdate())
            {
                return;
            }

            // A hidden effect with no live target ends instead of firing.
            if (!_effect.activeSelf && !TargetIsLive())
            {
                Finish();
                return;

            }

            if (!PreUpdate())
            {
                return;
            }

            // Revealing comes after PreUpdate, so a delayed projectile stays hidden until both
            // DelayUpdate and PreUpdate pass.
            if (_effect && !_effect.activeSelf)
            {
                _effect.SetActive(true);
                InitActive();
            }

            if (!_isHitDone)
            {
                // Only the arrival frame hits, and only once.
                if (_projectcontroller.isHitPoint)
                {
                    OnHitAction(null);
                    _isHitDone = true;
                }
            }
            else
            {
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

        public override void LeaveScene()
        {
            if (_projectcontroller != null)
            {
                // Destroy runs when the projectile signals through EndDestroy that its destroy
                // sequence is done; without a projectile, it runs at once.
                UnityEngine.Events.UnityAction fun = () =>
                {
                    Destroy();
                };

                _projectcontroller.EndDestroy = fun;
                _projectcontroller.StarDestroy();
            }
            else
            {
                Destroy();
            }
        }

        public override ProjectileBase GetProjectile()
        {
            return _projectcontroller;
        }
    }
}
