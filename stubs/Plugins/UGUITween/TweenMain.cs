// Stand-in for UGUI Tween: TweenMain, the base of a tween component: runs from its start over its
// duration in game time, applies the eased factor each frame, and calls its finish action once at the end.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class TweenMain : MonoBehaviour
    {
        public enum Style { Once }
        public enum Method { Linear }

        public float duration;
        public Style style = Style.Once;
        public Method method = Method.Linear;
        public UnityAction onFinished;
        float _elapsed;
        bool _done;

        protected abstract void OnUpdate(float factor);

        void Update()
        {
            if (_done) return;
            _elapsed += Time.deltaTime;
            float factor = duration > 0f ? Mathf.Clamp01(_elapsed / duration) : 1f;
            OnUpdate(factor);
            if (factor < 1f) return;
            _done = true;
            if (onFinished != null) onFinished();
        }
    }
}
