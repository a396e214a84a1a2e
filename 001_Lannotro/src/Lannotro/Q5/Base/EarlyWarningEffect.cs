/*
 * Shows a warning marker for an attack. It spawns one pooled asset as a child of this object at
 * the local origin, then places things. With no attacker, it moves the asset to the target
 * character, or to the stored _position if there is no target. With an attacker, it points the
 * attacker at that target, places this object on the attacker through EffectManager, and matches
 * the attacker's facing. InitAssetPath must be called before Init. Destroy returns the asset to
 * the pool and destroys any attached object before base cleanup.
 */
using System;
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class EarlyWarningEffect : Effect
    {
        string _resourcePath;

        GameObject _effect;

        GameObject _attachObject;

        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

        public override void Init(int id)
        {
            base.Init(id);

            _effect = SpawnGameObject(_resourcePath, ObjectBase.INIT_POS, ObjectBase.INIT_ROT, true, 1);

            //预警不跟随角色位移，因此不应该设置成特效的子节点再设置位置了
            _effect.transform.SetParent(transform);
            _effect.transform.localPosition = Vector3.zero;
            _effect.transform.localRotation = Quaternion.identity;

            //此处初始化所有配置相关特效信息
            _effectInfo = _effect.GetComponent<EffectInfoBase>();

            Vector3 target;
            Character charTarget = ObjectManager.Instance.GetObject(_targetId) as Character;
            if (charTarget != null)
            {
                target = charTarget.transform.position;
            }
            else
            {
                target = _position;
            }

            Character charAttacker = ObjectManager.Instance.GetObject(_attackerId) as Character;

            if (charAttacker == null)
            {
                _effect.transform.position = target;
                _effect.transform.rotation = Quaternion.identity;
            }
            else
            {
                // The attacker is aimed before placement, so any later facing comes from an
                // attacker already turned toward the target.
                charAttacker.SetTargetPosition(target);

                EffectManager.SetParent(this.gameObject, _effectInfo, charAttacker, charAttacker.transform.position, charAttacker, charTarget, this);

                // World rotation is set after SetParent, so the attacker's facing replaces any
                // rotation SetParent applied.
                this.gameObject.transform.rotation = charAttacker.transform.rotation;
            }
        }

        public override void AddAttachObject(GameObject go)
        {
            // Only one attached object is kept. A second call replaces the reference without
            // destroying the first.
            _attachObject = go;
        }

        public override void Destroy()
        {
            if (_effect != null)
            {
                // Detached first so the pooled asset no longer sits under this object's hierarchy
                // when it is returned.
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
    }
}
