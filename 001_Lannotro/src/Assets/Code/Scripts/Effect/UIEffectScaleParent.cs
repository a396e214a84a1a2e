/*
 * Supplies the scale that UIEffectScale components below it read through GetTransformScale. In
 * Parent mode this is this object's own localScale, in Design mode it is the fixed designScale,
 * and in None or any other case it is (1,1,1).
 */
using UnityEngine;
namespace Assets.Code.Scripts.Effect
{
    class UIEffectScaleParent : MonoBehaviour
    {
        public ScaleType _scaleType = ScaleType.None;
        public UnityEngine.Vector3 designScale = UnityEngine.Vector3.one;

        /// <summary>
        /// 缩放类型
        /// </summary>
        public enum ScaleType
        {
            None = 1,
            /// <summary>
            /// 父控件的Scale
            /// </summary>
            Parent,
            /// <summary>
            /// 设计Scale
            /// </summary>
            Design,
        }

        void Start()
        {
            // This only warns; GetTransformScale still returns (1,1,1) for None, so any dependent
            // UIEffectScale keeps its recorded scale in Radio mode.
            if (_scaleType == ScaleType.None)
            {
                Debugger.LogWarning("None ScaleType？ Please Remove Component");
                return;
            }
        }

        public UnityEngine.Vector3 GetTransformScale()
        {
            var scale = Vector3.one;
            switch (_scaleType)
            {
                case ScaleType.Parent:
                    scale = transform.localScale;
                    break;
                case ScaleType.Design:
                    scale = designScale;
                    break;
                default:
                    break;
            }

            return scale;
        }
    }
}
