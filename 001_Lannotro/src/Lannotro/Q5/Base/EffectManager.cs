/*
 * Static helpers that place effect objects relative to characters. The GameObject overload
 * dispatches on the config's position mode. Person delegates to the Transform overload, which
 * either positions at a joint without parenting, parents under the character's UI transform with a
 * follow component, or parents to a joint with the configured offset. Position places the effect
 * at a world point with optional rotation, and None leaves it alone. GetTransformByEffectInfo maps
 * the config's joint enum to one of the character's attachment transforms.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class EffectManager
    {
        private EffectManager()
        {
        }

        /// <summary>
        /// Registers the effect with the target's person-effect list. A null effect or null target
        /// does nothing.
        /// </summary>
        private static void SavePersonEffect(Effect effectBase, Character target)
        {
            if (effectBase == null || target == null)
            {
                return;
            }

            target.AddPersonEffect(effectBase);
        }

        public static void SetParent(Transform effect, EffectInfoBase info, Character obj, Character attacker, Character target, Effect effectBase)
        {
            // The effect's world position is copied once from the joint plus offset. It does not
            // follow the character afterward, and its rotation is left unchanged.
            if (info._isNotParent)
            {
                effect.position = GetTransformByEffectInfo(info, obj).position + info._offsetPosition;

                return;
            }

            if (info._isOnUi)
            {
                // An existing UIFollowTarget is reused, so repeated calls do not stack components.
                UIFollowTarget follow = effect.gameObject.GetComponent<UIFollowTarget>();
                
                if(follow == null)
                {
                    follow = effect.gameObject.AddComponent<UIFollowTarget>();
                }

                // Passing false keeps the effect's local position, rotation and scale instead of
                // preserving its world placement under the UI parent.
                effect.SetParent(obj.GetUiTransform(), false);
                follow.targetTran = GetTransformByEffectInfo(info, obj);
                follow.hPercent = 0.084f;

                return;
            }

            // Parenting and then resetting the local pose puts the effect at _offsetPosition in
            // the joint's space, with the joint's rotation.
            effect.SetParent(GetTransformByEffectInfo(info, obj));

            effect.localPosition = info._offsetPosition;
            effect.localRotation = Quaternion.identity;
        }

        public static void SetParent(GameObject effect, EffectInfoBase info, Character obj, Vector3 pos, Character attacker, Character target, Effect effectBase)
        {
            // The _isNotParent and _isOnUi flags only matter in Person mode, because only that
            // case reaches the Transform overload.
            switch (info._pointion)
            {
                case EffectInfoBase.Positions.None:
                    break;

                case EffectInfoBase.Positions.Person:
                    {
                        SetParent(effect.transform, info, obj, attacker, target, effectBase);
                    }
                    break;

                case EffectInfoBase.Positions.Position:
                    {
                        effect.transform.position = pos + info._offsetPosition;

                        // When both flags are set, rotation to target is applied last and wins.
                        // Both need a non-null attacker; the second is skipped without a target.
                        if (info._isRotationAsAttacker)
                        {
                            effect.transform.rotation = attacker.ActionPartRot;
                        }

                        if (info._isRotationToTarget && target != null)
                        {
                            Vector3 dir = target.transform.position - attacker.transform.position;
                            // Zeroing y keeps the facing horizontal. A target standing three units
                            // above the attacker still gives a level yaw-only rotation.
                            dir.y = 0;

                            effect.transform.rotation = Quaternion.LookRotation(dir);
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        private static Transform GetTransformByEffectInfo(EffectInfoBase info, Character obj)
        {
            // Joints.None uses the view transform. Any enum value not listed falls back to the
            // character's own transform.
            switch (info._joint)
            {
                case EffectInfoBase.Joints.None:
                    return obj.ViewTransform;
                case EffectInfoBase.Joints.gua_buff:
                    return obj.BuffTransform;
                case EffectInfoBase.Joints.gua_fire:
                    return obj.FireTransform;
                case EffectInfoBase.Joints.gua_spine:
                    return obj.SpinTransform;
                case EffectInfoBase.Joints.gua_head:
                    return obj.HeadTransform;
                case EffectInfoBase.Joints.gua_L_hand:
                    return obj.LeftHandTransform;
                case EffectInfoBase.Joints.gua_R_hand:
                    return obj.RightHandTransform;
                case EffectInfoBase.Joints.gua_hp:
                    return obj.HpTransform;
                case EffectInfoBase.Joints.gua_weapon01:
                    return obj.Weapon01Transform;
                case EffectInfoBase.Joints.gua_weapon02:
                    return obj.Weapon02Transform;
                case EffectInfoBase.Joints.gua_body01:
                    return obj.Body01Transform;
                case EffectInfoBase.Joints.gua_body02:
                    return obj.Body02Transform;
                case EffectInfoBase.Joints.gua_body03:
                    return obj.Body03Transform;
                case EffectInfoBase.Joints.gua_hit01:
                    return obj.Hit01Transform;
                default:
                    return obj.transform;
            }
        }
    }
}
