using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Group alpha over the graphics below this object: each graphic shows its own alpha times `alpha`.
/// While locked, new values are kept but not shown; unlocking shows the last one.
/// </summary>
public class UIAlpha : MonoBehaviour
{
    public float alpha = 1f;

    private bool _isLock = false;

    // Each graphic's own alpha, taken when it is first seen.
    private Dictionary<Graphic, float> _baseAlpha = new Dictionary<Graphic, float>();

    public void UpdateAlpha(float value)
    {
        alpha = value;
        if (!_isLock)
        {
            ApplyAlpha();
        }
    }

    public void LockAlpha(bool isLock)
    {
        _isLock = isLock;
        if (!isLock)
        {
            ApplyAlpha();
        }
    }

    private void ApplyAlpha()
    {
        Graphic[] graphics = GetComponentsInChildren<Graphic>(true);
        for (int i = 0; i < graphics.Length; i++)
        {
            Graphic g = graphics[i];
            float a;
            if (!_baseAlpha.TryGetValue(g, out a))
            {
                a = g.color.a;
                _baseAlpha.Add(g, a);
            }
            Color c = g.color;
            c.a = a * alpha;
            g.color = c;
        }
    }
}
