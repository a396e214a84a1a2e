/*
 * Shows an impact prefab on the target for a fixed lifetime. Init reads the lifetime and delay
 * from the HitEffectInfoBase and parents the prefab to the target at its position through
 * EffectManager. It then shifts the prefab's local position by a random offset within the info's
 * bounds, and a positive delay hides it. Update reveals it once DelayUpdate passes and counts the
 * lifetime down, finishing once it is zero or less. No hit callback is sent from this class.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class HitEffect : Effect
    {
        private HitEffectInfoBase _hitEffectInfo;

        private string _resourcePath;
        /// <summary>
        /// Protected, so ScaleHitEffect can scale and rotate it after Init.
        /// </summary>
        protected GameObject _effect;
        private bool _start;
        private GameObject _attachObject;
        private bool _hasDelay;

        public HitEffect() { }

        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

        public override void Init(int id)
        {
            base.Init(id);
            _effect = SpawnGameObject(_resourcePath, INIT_POS, INIT_ROT, true);
            _effectInfo = _effect.GetComponent<EffectInfoBase>();
            _hitEffectInfo = _effectInfo as HitEffectInfoBase;
            _lifeTime = _hitEffectInfo._lifeTime;
            _delayTime = _hitEffectInfo._delayTime;
            _hasDelay = _delayTime > 0;

            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            // A missing target ends the effect before it is placed; the attacker may be null.
            if (target == null)
            {
                Finish();
                return;
            }

            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            EffectManager.SetParent(_effect, _effectInfo, target,
                target.transform.position, attacker, target, this);
            // The offset is applied in local space after parenting. Example: min (-0.5,0,0) and
            // max (0.5,1,0) put x in [-0.5,0.5] and y in [0,1], and leave z unchanged.
            var offset = GetRandOffsetPos(_hitEffectInfo._minOffset, _hitEffectInfo._maxOffset);
            var p = _effect.transform.localPosition;
            _effect.transform.localPosition = new Vector3(p.x + offset.x, p.y + offset.y, p.z + offset.z);
            _start = true;

            if(_hasDelay)
            {
                _effect.SetActive(false);
            }
        }

        /// <summary>
        /// Each axis is drawn on its own with the float Random.Range, which includes both ends;
        /// when min equals max, that axis gets exactly that value.
        /// </summary>
        private Vector3 GetRandOffsetPos(Vector3 min, Vector3 max)
        {
            float x = Random.Range(min.x, max.x);
            float y = Random.Range(min.y, max.y);
            float z = Random.Range(min.z, max.z);

            return new Vector3(x, y, z);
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

            if(_hasDelay && _effect && !_effect.activeSelf)
            {
                _effect.SetActive(true);
            }

            // The reveal frame also counts. Example: lifetime 0.5 at 0.2 per frame goes 0.3, 0.1,
            // -0.1, and the effect finishes on the fourth counted frame.
            if (_lifeTime > 0)
            {
                _lifeTime -= FightTime.deltaTime;
            }
            else
            {
                if (!IsFinish())
                {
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
            // The attached object is destroyed before the prefab is detached and despawned.
            if (_attachObject != null)
            {
                Object.Destroy(_attachObject);
                _attachObject = null;
            }

            if (_effect != null)
            {
                _effect.transform.SetParent(null);
                DeSpawnGameObject(_effect);
                _effect = null;
            }
            base.Destroy();
        }
    }
}
