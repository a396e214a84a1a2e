/*
 * Shakes an object for _shakeTime seconds by jumping it to random points around its rest position
 * in the x-z plane, then puts it back. Play stores the rest position and resets both timers.
 * Update advances the timers by frame time and makes a jump whenever the interval timer reaches
 * _shakeDelayTime.
 */
using UnityEngine;

namespace Lannotro.Q5.Battle
{
    /// <summary>
    /// 震动物体
    /// </summary>
    public class ShakeGameObject : MonoBehaviour {
        [SerializeField]
        private bool _selectTest = false;

        private Vector3 _orgPos;
        /// <summary>
        /// 震动间隔
        /// </summary>
        [SerializeField, Tooltip("震动间隔")]
        private float _shakeDelayTime = 0.001f;
        /// <summary>
        /// 震动当前时间
        /// </summary>
        private float _curTime = 0;

        private bool _isFinish = true;
        /// <summary>
        /// 震动间隔计数
        /// </summary>
        private float _beatTime = 0;
        /// <summary>
        /// 震动时间
        /// </summary>
        [SerializeField, Tooltip("震动时间")]
        private float _shakeTime = 0.2f;
        /// <summary>
        /// 震动半径
        /// </summary>
        [SerializeField, Tooltip("震动半径")]
        private float _shakeRadius = 0.1f;

        void Update()
        {
            if (_selectTest)
            {
                _selectTest = false;
                Play();
            }

            if (_isFinish) return;

            _curTime += Time.deltaTime;
            _beatTime += Time.deltaTime;

            // There is at most one jump per frame, so an interval shorter than a frame, like the
            // 0.001 default, jumps every frame. Leftover time is dropped when the timer resets.
            if (_beatTime >= _shakeDelayTime)
            {
                _beatTime = 0;
                _RandomShake();
            }
            if (_curTime > _shakeTime)
            {
                gameObject.transform.position = _orgPos;
                _isFinish = true;
            }
        }

        private void _RandomShake()
        {
            // The offset is at most _shakeRadius long. Its y component goes to world z, and world
            // y keeps the rest height.
            Vector2 randomVec2 = Random.insideUnitCircle * _shakeRadius;
            gameObject.transform.position = new Vector3(_orgPos.x + randomVec2.x, _orgPos.y, _orgPos.z + randomVec2.y);
        }

        public void Play()
        {
            // The rest position is only captured when idle, so calling Play during a shake
            // restarts the timers without taking a shaken position as the new rest point.
            if (_isFinish)
            {
                _orgPos = gameObject.transform.position;
            }
            _curTime = 0;
            _beatTime = 0;
            _isFinish = false;
        }

        public void SetConfigByParam(float shakeDelayTime, float shakeTime, float shakeRadius)
        {
            _shakeDelayTime = shakeDelayTime;
            _shakeTime = shakeTime;
            _shakeRadius = shakeRadius;
        }
    }
}
