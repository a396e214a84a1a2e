/*
 * Keeps one pooled effect alive for a set time on the fight clock, then detaches it and returns it
 * to the resource pool exactly once. AddEffect and SetLifeTime should be called before the first
 * Update.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class ExplodeEffectHolder : MonoBehaviour
    {
        float _lifeTime;
        bool _finish;
        GameObject _effect;

        public void AddEffect(GameObject go)
        {
            _effect = go;
        }

        public void SetLifeTime(float lifeTime)
        {
            _lifeTime = lifeTime;
        }

        void Update()
        {
            _lifeTime -= FightTime.deltaTime;
            // _finish makes the release happen once, even though the timer keeps going down on
            // later frames.
            if (_lifeTime < 0.0f && !_finish)
            {
                _finish = true;
                Finish();
            }
        }

        void Finish()
        {
            var temp = _effect;
            _effect = null;
            temp.transform.SetParent(null);
            ioo.resourceManager.DeSpawnGameObject(temp);
        }
    }
}
