using System;
using System.Collections;
using System.Collections.Generic;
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
    /// seconds, then calls onEnd. The tween runs on the game manager, so it also runs while go is hidden;
    /// a new tween on the same object replaces the running one.
    /// </summary>
    public static void AllAlphaTween(GameObject go, float delay, float duration, float alpha, Action onEnd)
    {
        int token;
        _alphaTweens.TryGetValue(go, out token);
        _alphaTweens[go] = ++token;
        ioo.gameManager.StartCoroutine(AlphaTween(go, token, delay, duration, alpha, onEnd));
    }

    private static readonly Dictionary<GameObject, int> _alphaTweens = new Dictionary<GameObject, int>();

    private static IEnumerator AlphaTween(GameObject go, int token, float delay, float duration, float alpha, Action onEnd)
    {
        Graphic first = go.GetComponentInChildren<Graphic>(true);
        float from = first != null ? first.color.a : 1f;
        float time = 0f;
        while (true)
        {
            yield return null;
            if (go == null || _alphaTweens[go] != token)
            {
                if (go == null) _alphaTweens.Remove(go);
                yield break;
            }
            time += Time.deltaTime;
            if (time < delay)
            {
                continue;
            }
            float t = duration > 0f ? Mathf.Clamp01((time - delay) / duration) : 1f;
            foreach (Graphic g in go.GetComponentsInChildren<Graphic>(true))
            {
                Color c = g.color;
                c.a = Mathf.Lerp(from, alpha, t);
                g.color = c;
            }
            if (t >= 1f)
            {
                _alphaTweens.Remove(go);
                if (onEnd != null) onEnd();
                yield break;
            }
        }
    }
}
