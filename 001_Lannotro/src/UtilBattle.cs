using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Util's helpers for scene objects: finding nodes by name, layers, the base-quad test and alpha tweens.
/// </summary>
public static partial class Util
{
    /// <summary>
    /// The first node named name in the tree under parent (parent itself first), depth first; null if none.
    /// </summary>
    public static Transform FindRecursivity(Transform parent, string name)
    {
        if (parent == null)
        {
            return null;
        }
        if (parent.name == name)
        {
            return parent;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform found = FindRecursivity(parent.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static GameObject ChildRecursion(GameObject parent, string name)
    {
        Transform found = FindRecursivity(parent.transform, name);
        return found != null ? found.gameObject : null;
    }

    /// <summary>Puts the object and everything under it on the layer.</summary>
    public static void SetObjectLayer(GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetObjectLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>A node is part of a base quad when it or one of its parents is tagged BottomQuad.</summary>
    public static bool IsNodeBottomQuad(Transform tran)
    {
        if (tran.CompareTag("BottomQuad")) return true;
        if (tran.parent == null) return false;
        return IsNodeBottomQuad(tran.parent);
    }

    /// <summary>
    /// Tweens the alpha of every UI graphic under go to alpha: it waits delay seconds, takes duration
    /// seconds, then calls onEnd. A new tween on the same object replaces the running one.
    /// </summary>
    public static void AllAlphaTween(GameObject go, float delay, float duration, float alpha, Action onEnd)
    {
        AlphaTween tween = go.GetComponent<AlphaTween>();
        if (tween == null)
        {
            tween = go.AddComponent<AlphaTween>();
        }
        tween.Begin(delay, duration, alpha, onEnd);
    }

    public class AlphaTween : MonoBehaviour
    {
        private float _delay;
        private float _duration;
        private float _from;
        private float _to;
        private float _time;
        private bool _running;
        private Action _onEnd;

        public void Begin(float delay, float duration, float alpha, Action onEnd)
        {
            Graphic first = GetComponentInChildren<Graphic>(true);
            _from = first != null ? first.color.a : 1f;
            _to = alpha;
            _delay = delay;
            _duration = duration;
            _time = 0f;
            _onEnd = onEnd;
            _running = true;
        }

        void Update()
        {
            if (!_running)
            {
                return;
            }
            _time += Time.deltaTime;
            if (_time < _delay)
            {
                return;
            }
            float t = _duration > 0f ? Mathf.Clamp01((_time - _delay) / _duration) : 1f;
            float a = Mathf.Lerp(_from, _to, t);
            foreach (Graphic g in GetComponentsInChildren<Graphic>(true))
            {
                Color c = g.color;
                c.a = a;
                g.color = c;
            }
            if (t >= 1f)
            {
                _running = false;
                Action onEnd = _onEnd;
                _onEnd = null;
                if (onEnd != null) onEnd();
            }
        }
    }
}
