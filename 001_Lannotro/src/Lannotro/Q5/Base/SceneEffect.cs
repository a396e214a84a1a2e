/*
 * A scene effect that is not attached to a character's lifecycle and drives itself. Init spawns
 * one pooled asset and reads lifetime and delay from its SceneEffectInfoBase. It orients the asset
 * along _direction if one is set and places it through EffectManager at the attacker's position,
 * or at _position if there is no attacker. It hides the asset when the delay is positive. Update
 * shows the asset again and counts the lifetime down on the fight clock. Destroy returns the asset
 * to the pool.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class SceneEffect : Effect
    {
        GameObject _effect;
        string _resourcePath;
        SceneEffectInfoBase _sceneEffectInfoBase;

        bool _hasDelay;

        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

        public void SetPosition(Vector3 pos)
        {
            // Both this object and the spawned asset are moved, so this must be called after Init
            // has created _effect.
            gameObject.transform.position = pos;

            _effect.transform.position = pos;
        }

        public override void Init(int id)
        {
            base.Init(id);

            Character char_attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;

            _effect = SpawnGameObject(_resourcePath, ObjectBase.INIT_POS, ObjectBase.INIT_ROT, true, 1);

            //此处初始化所有配置相关特效信息
            _effectInfo = _effect.GetComponent<EffectInfoBase>();
            _sceneEffectInfoBase = _effectInfo as SceneEffectInfoBase;

            // Lifetime and delay come from the spawned asset's config.
            _lifeTime = _sceneEffectInfoBase._lifeTime;
            _delayTime = _sceneEffectInfoBase._delayTime;
            _hasDelay = _delayTime > 0;

            Vector3 pos = _position;

            if (char_attacker != null)
            {
                pos = char_attacker.transform.position;
            }
            else
            {
                pos = _position;
            }

            if (_direction != Vector3.zero)
            {
                // Applied before placement, so a placement that sets rotation replaces it.
                _effect.transform.localRotation = Quaternion.LookRotation(_direction);
            }

            EffectManager.SetParent(_effect, _effectInfo, char_attacker, pos, char_attacker, null, this);

            if (_hasDelay)
            {
                _effect.SetActive(false);
            }
            
        }

        /// <summary>
        /// 场景特效因为不是挂载在角色身上的，因此不会随着角色的暂停/删除/其他控制释放
        /// 需要手动来控制
        /// </summary>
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

            // A delayed asset is shown again on the first update that is neither paused nor
            // finished.
            if (_hasDelay && _effect && !_effect.activeSelf)
            {
                _effect.SetActive(true);
            }

            // Example: a lifetime of 1.0 with 0.25-second frames reaches 0 after four updates.
            // Finish runs on the fifth update.
            if (_lifeTime > 0)
            {
                _lifeTime -= FightTime.deltaTime;
                return;
            }

            //需要播完最后一帧时间，否则不应该结束
            if (!IsFinish())
            {
                Finish();
            }
        }

        public override void Destroy()
        {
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
