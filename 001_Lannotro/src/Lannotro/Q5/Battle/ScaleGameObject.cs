/*
 * Pulses an object's uniform scale from a start value toward an end value and back, a set number
 * of times, with each pulse reaching a smaller share of the way. Play arms the effect and sets
 * _stdDirect from whether end is above or below start. Update steps the scale every frame, turns
 * at the peak and at the start value, counts each return, and at the end snaps the scale to the
 * start value. _stdDirect is only recomputed in Play.
 */
using UnityEngine;

namespace Lannotro.Q5.Battle
{
    /// <summary>
    /// 缩放物体
    /// </summary>
    public class ScaleGameObject : MonoBehaviour
    {
        /// <summary>
        /// Setting this in the Inspector makes the next Update call Play once.
        /// </summary>
        [SerializeField]
        private bool _selectTest = false;
        /// <summary>
        /// 缩放次数
        /// </summary>
        [SerializeField, Tooltip("缩放次数")]
        private int _times = 2;
        /// <summary>
        /// 缩放次数
        /// </summary>
        private int _curTimes = 0;

        private bool _isFinish = true;

        /// <summary>
        /// 标准方向 (1放大 -1缩小)
        /// </summary>
        private int _stdDirect = 1;
        /// <summary>
        /// 缩放方向 (1放大 -1缩小)
        /// </summary>
        private int _direct = 1;
        /// <summary>
        /// 开始缩放比例
        /// </summary>
        [SerializeField, Tooltip("开始缩放比例")]
        private float _startScaleParam = 1.0f;

        /// <summary>
        /// 当前缩放比例
        /// </summary>
        private float _curScaleParam = 0.0f;

        /// <summary>
        /// 结束缩放比例
        /// </summary>
        [SerializeField, Tooltip("缩放变化比例")]
        private float _endScaleParam = 1.01f;
        /// <summary>
        /// 每帧增加量
        /// </summary>
        [SerializeField, Tooltip("每帧缩放增长量")]
        private float _speed = 0.001f;
        /// <summary>
        /// 缩放减少率
        /// </summary>
        [SerializeField, Tooltip("缩放减少率")]
        private float _decrease = 0.5f;

        void Update()
        {
            if (_selectTest)
            {
                _selectTest = false;
                Play();
            }

            if (_isFinish) return;

            // _direct is +1 while moving away from the start value and -1 while moving back;
            // _stdDirect flips both when end is below start. The step is applied per frame, e.g.
            // +0.001 each frame by default.
            _curScaleParam += _speed * _direct * _stdDirect;
            SetObjectScale(_curScaleParam);

            // Each finished pulse scales the amplitude by _decrease. For example, start 1, end
            // 1.01 and decrease 0.5 give a first peak of 1.01 and a second of 1.005. A ratio of
            // zero or below uses the full amplitude.
            float speedRatio = Mathf.Pow(_decrease, _curTimes);
             
            if (_stdDirect > 0)
            {
                _CheckRunMin(_curScaleParam < _startScaleParam);
                _CheckRunMax(_curScaleParam > _startScaleParam + (_endScaleParam - _startScaleParam) * (speedRatio > 0 ? speedRatio : 1.0f));
            }
            else
            {
                _CheckRunMin(_curScaleParam > _startScaleParam);
                _CheckRunMax(_curScaleParam < _startScaleParam + (_endScaleParam - _startScaleParam) * (speedRatio > 0 ? speedRatio : 1.0f));
            }
            // The effect ends when the pulse count reaches _times; a _times of 0 or less ends it
            // after one step.
            if (_curTimes >= _times)
            {
                SetObjectScale(_startScaleParam);
                _isFinish = true;
            }
        }

        private void _CheckRunMin(bool isMin)
        {
            if (isMin && _direct < 0)
                {
                    _direct = 1;
                    _curTimes++;
                }
        }

        private void _CheckRunMax(bool isMax)
        {
            if (isMax && _direct > 0)
            {
                _direct = -1;
            }
        }

        public void SetObjectScale(float scale)
        {
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }

        public void Play()
        {
            if (_isFinish)
            {
                // Calling Play while running keeps the current scale and _direct, and restarts the
                // count from 0.
                _curScaleParam = gameObject.transform.localScale.x;
            }
            if (_startScaleParam > _endScaleParam)
            {
                _stdDirect = -1;
            }
            else
            {
                _stdDirect = 1;
            }
            _curTimes = 0;
            _isFinish = false;
        }

        public void SetConfigByParam(float startScaleParam, float endScaleParam, int times, float speed, float decrease)
        {
            _startScaleParam = startScaleParam;
            _endScaleParam = endScaleParam;
            _times = times;
            _speed = speed;
            _decrease = decrease;
        }
    }
}
