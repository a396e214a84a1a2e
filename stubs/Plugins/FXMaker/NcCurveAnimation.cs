// Stand-in for FXMaker's NcCurveAnimation: once enabled it plays over m_fDurationTime after
// m_fDelayTime, scaling its object by m_ScaleCurve and fading its renderers' colour alpha by
// m_AlphaCurve (curves over 0..1 of the duration); with m_bAutoDestruct it destroys its object at
// the end.
using UnityEngine;

public class NcCurveAnimation : NcEffectBehaviour
{
    public float m_fDelayTime;
    public float m_fDurationTime = 1f;
    public bool m_bAutoDestruct;
    public AnimationCurve m_ScaleCurve;
    public AnimationCurve m_AlphaCurve;
    public float m_fSpeedRate = 1f;

    private float m_fElapsedTime;
    private Vector3 m_OriginalScale;
    private bool m_bEnded;

    void OnEnable()
    {
        m_fElapsedTime = 0f;
        m_bEnded = false;
        m_OriginalScale = transform.localScale;
    }

    void Update()
    {
        if (m_bEnded)
            return;
        m_fElapsedTime += Time.deltaTime * m_fSpeedRate;
        float t = m_fDurationTime <= 0f ? 1f : Mathf.Clamp01((m_fElapsedTime - m_fDelayTime) / m_fDurationTime);
        if (m_fElapsedTime < m_fDelayTime)
            return;
        if (m_ScaleCurve != null)
            transform.localScale = m_OriginalScale * m_ScaleCurve.Evaluate(t);
        if (m_AlphaCurve != null)
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>())
            {
                Color c = r.material.color;
                c.a = m_AlphaCurve.Evaluate(t);
                r.material.color = c;
            }
        }
        if (t >= 1f)
        {
            m_bEnded = true;
            if (m_bAutoDestruct)
                Destroy(gameObject);
        }
    }

    public bool IsEndAnimation()
    {
        return m_bEnded;
    }

    public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
        m_fSpeedRate = fSpeedRate;
    }
}
