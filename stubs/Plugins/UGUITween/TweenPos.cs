// Stand-in for UGUI Tween: TweenPos, moves an object from where it is to a position.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class TweenPos : TweenMain
    {
        public Vector3 from;
        public Vector3 to;
        public bool worldSpace;

        /// <summary>Adds a tween to the object that moves it to pos over duration seconds, then calls finished.</summary>
        public static TweenPos Tween(GameObject go, float duration, Vector3 pos, Style style, Method method, UnityAction finished, bool worldSpace)
        {
            TweenPos tp = go.AddComponent<TweenPos>();
            tp.worldSpace = worldSpace;
            tp.from = worldSpace ? go.transform.position : go.transform.localPosition;
            tp.to = pos;
            tp.duration = duration;
            tp.style = style;
            tp.method = method;
            tp.onFinished = finished;
            return tp;
        }

        protected override void OnUpdate(float factor)
        {
            Vector3 p = Vector3.Lerp(from, to, factor);
            if (worldSpace) transform.position = p; else transform.localPosition = p;
        }
    }
}
