/*
 * Inspector settings for an effect prefab: the attachment joint and position mode, whether it is
 * parented there and how it rotates, an offset, whether it sits on the UI, a start delay and an
 * end time after a hit. The nested enums list the joint and mode choices.
 */
using UnityEngine;

public class EffectInfoBase : MonoBehaviour
{
    [Tooltip("特效的挂在哪个挂点上")]
    public EffectInfoBase.Joints _joint;
    [Tooltip("特效的挂在哪里")]
    public EffectInfoBase.Positions _pointion;
    [Tooltip("挂点不是特效的父节点")]
    public bool _isNotParent;
    [Tooltip("旋转继承施法者, is not parent == false 才生效")]
    public bool _isRotationAsAttacker;
    [Tooltip("旋转朝向目标")]
    public bool _isRotationToTarget;
    [Tooltip("特效的偏移")]
    public Vector3 _offsetPosition = Vector3.zero;
    [Tooltip("是否再Ui上")]
    public bool _isOnUi;
    [Tooltip("特效延迟")]
    public float _delayTime;
    [Tooltip("受击后经过多少时间特效结束")]
    public float _endHitTime;



    public enum TraceType
    {
        None,
        TraceTarget,
        XZEqualTarget
    }
    public enum Positions
    {
        None,
        Person,
        /// <summary>
        /// The explicit 10 leaves a gap after Person; Unity saves enum fields by number, so
        /// changing these values changes what saved prefabs read back.
        /// </summary>
        Position = 10
       
    }
    public enum Joints
    {
        None,
        gua_fire,
        gua_spine,
        gua_head,
        gua_L_hand,
        gua_R_hand,
        gua_buff,
        gua_hp,
        gua_weapon01,
        gua_weapon02,
        gua_body01,
        gua_body02,
        gua_body03,
        gua_hit01
    }
}
