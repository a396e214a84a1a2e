/*
 * Extends HitEffect: after the base Init has placed the impact prefab, it sizes the prefab to the
 * target's width, height and length and gives it a random turn within the info's rotation angle.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class ScaleHitEffect : HitEffect
    {
        private ScaleHitEffectInfoBase _scaleHitEffectInfo;

        public ScaleHitEffect()
        { }

        public override void Init(int id)
        {
            base.Init(id);
            _scaleHitEffectInfo = _effectInfo as ScaleHitEffectInfoBase;

            // The target is looked up again; if it is missing, nothing is scaled or rotated.
            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            if (target != null)
            {
                float width = target.GetWidth();
                float length = target.GetLength();
                float height = target.GetHeight();

                _effect.transform.localScale = new Vector3(width, height, length);
                // The angle is drawn from minus to plus the info's rotation angle in degrees about
                // Vector3.up and replaces the local rotation.
                _effect.transform.localRotation = Quaternion.AngleAxis(Random.Range(
                    -_scaleHitEffectInfo._rotationAngle, _scaleHitEffectInfo._rotationAngle),
                    Vector3.up);
            }
        }
    }
}
