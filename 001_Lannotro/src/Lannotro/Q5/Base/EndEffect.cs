/*
 * Plays an effect prefab on a target or point and fires hit callbacks while its lifetime runs.
 * Init spawns the prefab, copies its timings from the EndEffectInfoBase on it and parents it
 * through EffectManager, hiding it when a delay is set. Each Update first passes the pause,
 * finish, delay and pre-update gates, then counts the lifetime down, firing one hit at once and,
 * when a beat is set, one more per beat. Once the lifetime goes negative and SufUpdate allows, it
 * fires the end action and finishes. Destroy detaches and despawns the prefab and destroys any
 * attached object.
 */
using System;
using UnityEngine;
using Lannotro.Q5.Base;

namespace Lannotro.Q5.Base
{
    public class EndEffect : Effect
    {
        // proto中的数据
        private EndEffectInfoBase _endEffectInfo;

        /// <summary>
        /// Time gathered toward the next beat hit; one beat is subtracted when that hit fires, so
        /// leftover time carries over to the next beat.
        /// </summary>
        private float _escapeTime;

        /// <summary>
        /// Set once the first hit has fired, so the immediate hit happens only once per effect.
        /// </summary>
        private bool onlyOneHit = false;

        /// <summary>
        /// Interval between repeated hits; zero or less means the effect hits a single time.
        /// </summary>
        private float _effectBeat;
        private string _resourcePath;
        private GameObject _effect;
        private GameObject _attachObject;
        /// <summary>
        /// True when the info's delay is positive; the prefab then starts hidden and Update shows
        /// it once DelayUpdate passes.
        /// </summary>
        private bool _hasDelay;

        public EndEffect() { }

        /// <summary>
        /// Must be called before Init, which spawns the prefab from this path.
        /// </summary>
        public void InitAssetPath(string path)
        {
            _resourcePath = path;
        }

        public override void Init(int id)
        {
            base.Init(id);
            // Spawning comes first because every timing below is read from the info component on
            // the spawned prefab.
            _effect = SpawnGameObject(_resourcePath, INIT_POS, INIT_ROT, true);
            _effectInfo = _effect.GetComponent<EffectInfoBase>();
            _endEffectInfo = _effectInfo as EndEffectInfoBase;

            _startHitTime = _endEffectInfo._startHitTime;
            _lifeTime = _endEffectInfo._lifeTime;
            _endHitTime = _endEffectInfo._endHitTime;
            _effectBeat = _endEffectInfo._beat;
            _delayTime = _endEffectInfo._delayTime;
            _hasDelay = _delayTime > 0;

            var attacker = ObjectManager.Instance.GetObject(_attackerId) as Character;
            var target = ObjectManager.Instance.GetObject(_targetId) as Character;
            // If the target has gone and the effect has to stand on it, the effect ends before it
            // is placed.
            if (_targetId != 0 && target == null && _endEffectInfo._pointion == EffectInfoBase.Positions.Person)
            {
                Finish();
                return;
            }
            // Parented to the target at the given position plus offset; the attacker may be null
            // here, since its lookup is not checked.
            EffectManager.SetParent(_effect, _effectInfo, target, _position + _offsetPosition, 
                attacker, target, this);
            if(_hasDelay)
            {
                _effect.SetActive(false);
            }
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

            if(!DelayUpdate())
            {
                return;
            }

            // The frame that reveals the delayed prefab returns at once, so lifetime counting and
            // the first hit begin on the next frame.
            if(_hasDelay && _effect && !_effect.activeSelf)
            {
                _effect.SetActive(true);
                return;
            }

            if (!PreUpdate())
            {
                return;
            }

            // The test is >= 0, so the effect still runs a counting frame when the lifetime is
            // exactly zero; the end branch runs only once it is negative.
            if (_lifeTime >= 0)
            {

                _escapeTime += FightTime.deltaTime;
                _lifeTime -= FightTime.deltaTime;

                if (_effectBeat > 0)             // 有间隔性伤害时
                {
                    // The first hit fires on the first counted frame, not after one beat has
                    // passed.
                    if (!onlyOneHit)
                    {
                        onlyOneHit = true;
                        OnHitAction(null);
                    }

                    // Example: beat 0.3 with frames of 0.2: after frame two escape time is 0.4, a
                    // hit fires and 0.1 carries over. At most one beat hit fires per frame, even
                    // when a long frame spans several beats.
                    if (_escapeTime >= _effectBeat)
                    {
                        _escapeTime -= _effectBeat;
                        OnHitAction(null);
                    }
                }
                else
                {
                    // Without a beat, the effect hits only once for its whole lifetime.
                    if (!onlyOneHit)
                    {
                        onlyOneHit = true;
                        OnHitAction(null);
                    }
                }
            }
            else
            {
                // While SufUpdate holds the end back, the lifetime stays negative, so this branch
                // is retried every frame until it passes.
                if (!SufUpdate())
                {
                    return;
                }

                // Only an effect that is not yet finished fires the end action, so OnEndAction and
                // Finish run at most once here.
                if (!IsFinish())
                {
                    OnEndAction(null);
                    Finish();
                }
            }
        }

        /// <summary>
        /// Holds one attached object; a later call replaces the reference, and Destroy destroys
        /// whichever object is held then.
        /// </summary>
        public override void AddAttachObject(GameObject go)
        {
            _attachObject = go;
        }

        public override void Destroy()
        {
            if (_effect != null)
            {
                // Detached before DeSpawnGameObject so the prefab no longer follows the character
                // it was parented to.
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
