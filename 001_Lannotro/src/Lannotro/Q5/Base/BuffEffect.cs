/*
 * Shows a buff's visuals on a target character. Each asset path registered before Init gets one
 * pooled effect, and the buff can add one-shot "end" effects when it is removed. InitAssetPath
 * must be called before Init, which spawns each path, keys it by path, and parents it to the
 * target. DestroySelf first creates the end effects once, then despawns the main effects. The
 * object itself is destroyed only when no end effects remain; otherwise Update ticks them and
 * calls DestroySelf again once the last one finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class BuffEffect : Effect
    {
        /// <summary>
        /// Pairs a spawned effect with its BuffEffectInfo config. The config is null when the asset
        /// carries a different EffectInfoBase type.
        /// </summary>
        class Item
        {
            public GameObject effect;
            public BuffEffectInfo config;

            public Item()
            {
                effect = null;
                config = null;
            }

            public Item(GameObject o, BuffEffectInfo c)
            {
                effect = o;
                config = c;
            }
        }

        /// <summary>
        /// A standalone end effect, instantiated from a prefab rather than pooled. It lives for its
        /// config's _lifeTime seconds of Time.deltaTime and then destroys itself.
        /// </summary>
        class InnerEffect
        {
            BuffEffectInfo _info;
            GameObject _effect;
            float _lifeTime;
            bool _isFinish;

            public InnerEffect(GameObject go, int attackerId, int targetId)
            {
                _effect = UnityEngine.Object.Instantiate(go);
                _info = _effect.GetComponent<BuffEffectInfo>();
                _lifeTime = _info._lifeTime;

                Character tChar = ObjectManager.Instance.GetObject(targetId) as Character;
                // If the target is gone, the copy is destroyed at once and marked finished, so the
                // owner's Update drops it on its next pass.
                if (tChar == null)
                {
                    Destroy();
                    return;
                }

                Character aChar = ObjectManager.Instance.GetObject(attackerId) as Character;

                EffectManager.SetParent(_effect, _info, tChar, tChar.transform.position, aChar, null, null);

                if (_info._scaleAsTarget)
                {
                    _effect.transform.localScale = new Vector3(tChar.GetWidth(), tChar.GetHeight(), tChar.GetLength());
                }

                if (_info._rotationAngle != 0)
                {
                    // Random yaw within plus or minus _rotationAngle degrees. For example, 30
                    // gives an angle between -30 and 30.
                    _effect.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(-_info._rotationAngle, _info._rotationAngle), Vector3.up);
                }
            }

            public void Update()
            {
                if (_isFinish)
                {
                    return;
                }

                _lifeTime -= Time.deltaTime;

                if (_lifeTime <= 0.0f)
                {
                    Destroy();
                }
            }

            private void Destroy()
            {
                _isFinish = true;
                _info = null;
                UnityEngine.Object.Destroy(_effect);
                _effect = null;
            }

            public void SetScale(Vector3 scale)
            {
                if (!_info._scaleAsTarget)
                {
                    _effect.transform.localScale = scale;
                }
            }

            public bool IsFinish()
            {
                return _isFinish;
            }

        }

        /// <summary>
        /// Set once the end effects have been created. It stops them from being created twice and
        /// gates Update.
        /// </summary>
        bool _createEnd;
        List<string> _resourcePaths = new List<string>();
        /// <summary>
        /// Keyed by asset path, so registering the same path twice makes Dictionary.Add throw
        /// during Init.
        /// </summary>
        Dictionary<string, Item> _effectsDict = new Dictionary<string, Item>();
        List<InnerEffect> _effects = new List<InnerEffect>();

        private static void SetScale(GameObject go, BuffEffectInfo info, Vector3 scale)
        {
            if (info._scaleAsTarget)
            {
                go.transform.localScale = scale;
            }
        }

        public void InitAssetPath(string path)
        {
            _resourcePaths.Add(path);
        }

        public override void Init(int id)
        {
            base.Init(id);

            Character tChar = ObjectManager.Instance.GetObject(_targetId) as Character;
            if (tChar == null)
            {
                Finish();
                return;
            }

            // The target's size is read once and applied to every config marked _scaleAsTarget.
            Vector3 scale = new Vector3(tChar.GetWidth(), tChar.GetHeight(), tChar.GetLength());

            Character aChar = ObjectManager.Instance.GetObject(_attackerId) as Character;

            for (int i = 0; i < _resourcePaths.Count; ++i)
            {
                string path = _resourcePaths[i];
                GameObject effect = SpawnGameObject(path, ObjectBase.INIT_POS, ObjectBase.INIT_ROT, true, 1);

                // _effectInfo is overwritten on each pass, so after the loop it holds the last
                // path's info.
                _effectInfo = effect.GetComponent<EffectInfoBase>();
                BuffEffectInfo config = _effectInfo as BuffEffectInfo;

                _effectsDict.Add(path, new Item(effect, config));

                // Each effect is placed relative to the target's current position, with this buff
                // passed as the owning effect.
                EffectManager.SetParent(effect, _effectInfo, tChar, tChar.transform.position, aChar, null, this);

                if (config != null && config._scaleAsTarget)
                {
                    effect.transform.localScale = scale;
                }
                if (config != null && config._rotationAngle != 0)
                {
                    effect.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(-config._rotationAngle, config._rotationAngle), Vector3.up);
                }
            }
        }

        public override void Hide(bool isHide)
        {
            foreach (var item in _effectsDict.Values)
            {
                item.effect.SetActive(!isHide);
            }
        }


        public void SetPosition(Vector3 pos)
        {
            foreach (var item in _effectsDict.Values)
            {
                item.effect.transform.position = pos;
            }
        }

        public void SetScale(Vector3 scale)
        {
            foreach (var item in _effectsDict.Values)
            {
                // Effects configured to scale with the target keep the target-derived scale and
                // ignore the requested one.
                if (!item.config._scaleAsTarget)
                {
                    item.effect.transform.localScale = scale;
                }
            }
        }

        public void SetScale(string path, Vector3 scale)
        {
            if (_effectsDict.ContainsKey(path))
            {
                var item = _effectsDict[path];
                if (!item.config._scaleAsTarget)
                {
                    item.effect.transform.localScale = scale;
                }
            }
        }

        public override void LeaveScene()
        {
            DestroySelf();
        }

        public void DestroySelf()
        {
            // End effects must be created before _effectsDict is cleared, because
            // CreateEndBuffEffects reads each item's config from it.
            if (!_createEnd)
            {
                CreateEndBuffEffects();
            }

            foreach (var item in _effectsDict.Values)
            {
                if (item != null && item.effect != null)
                {
                    item.effect.transform.SetParent(null);
                    DeSpawnGameObject(item.effect);
                    item.effect = null;
                }
            }
            _effectsDict.Clear();

            // While end effects are still running, destruction is left to Update.
            if (_effects.Count == 0)
            {
                Destroy();
            }
        }

        private void CreateEndBuffEffects()
        {
            _createEnd = true;
            foreach (var item in _effectsDict.Values)
            {
                var info = item.config;
                if (info != null && info._endBuffEffect!=null)
                {
                    InnerEffect effect = new InnerEffect(info._endBuffEffect, _attackerId, _targetId);
                    _effects.Add(effect);
                }
            }
        }

        void Update()
        {
            if (!_createEnd)
            {
                return;
            }

            // Iterates backward so that RemoveAt does not shift an unvisited element into the
            // current index.
            for (int i = _effects.Count-1; i >= 0; --i)
            {
                var item = _effects[i];
                item.Update();
                if (item.IsFinish())
                {
                    _effects.RemoveAt(i);
                }
            }
            // On this second call, _createEnd is already true and the dictionary is empty, so
            // DestroySelf goes straight to Destroy.
            if (_effects.Count == 0)
            {
                DestroySelf();
            }
        }

        
    }
}
