/*
 * Fades the alpha of every material's _Color on this object and its children between the fromAlpha
 * and toAlpha of one index over that index's duration. Play sets the start alpha at once, and
 * Update steps the fade each frame until it ends.
 */
using System;
using UnityEngine;

/// <summary>
/// Alpha animations of an object's materials ("_Color"), chosen by index: 0 fades it out, 1 fades it in.
/// The callback runs when the animation ends.
/// </summary>
public class GOAnimCtrlAlpha : MonoBehaviour
{
    public float[] fromAlpha = { 1f, 0f };
    public float[] toAlpha = { 0f, 1f };
    public float[] duration = { 0.2f, 0.2f };

    private int _index = -1;
    private float _time;
    private Action _onEnd;

    public void Play(int index, Action onEnd = null)
    {
        _index = index;
        _time = 0f;
        _onEnd = onEnd;
        // The index must be valid for all three arrays.
        SetAlpha(fromAlpha[index]);
    }

    private void SetAlpha(float alpha)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            // Renderer.materials gives this renderer its own material instances, so shared
            // materials on other objects keep their alpha.
            foreach (Material m in r.materials)
            {
                Color c = m.GetColor("_Color");
                c.a = alpha;
                m.SetColor("_Color", c);
            }
        }
    }

    void Update()
    {
        if (_index < 0)
        {
            return;
        }
        _time += Time.deltaTime;
        // A zero duration finishes on the first frame. For example, with duration 0.2 and 0.1 s
        // passed, t is 0.5 and a fade-out sits at alpha 0.5.
        float t = duration[_index] > 0f ? Mathf.Clamp01(_time / duration[_index]) : 1f;
        SetAlpha(Mathf.Lerp(fromAlpha[_index], toAlpha[_index], t));
        if (t >= 1f)
        {
            _index = -1;
            // The callback is cleared before it runs, so it may call Play again without being lost
            // or repeated.
            Action onEnd = _onEnd;
            _onEnd = null;
            if (onEnd != null) onEnd();
        }
    }
}
