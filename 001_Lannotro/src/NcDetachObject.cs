/*
 * Effect behaviour that passes speed changes and recursive activation from the object it sits on
 * to a separate linked GameObject, which Create attaches and assigns.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
    public GameObject m_LinkGameObject = null;

    public static NcDetachObject Create(GameObject parentObj, GameObject linkObject)
    {
        NcDetachObject component = parentObj.AddComponent<NcDetachObject>();
        component.m_LinkGameObject = linkObject;
        return component;
    }

    public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
        // Speed changes made outside runtime (bRuntime false) are not passed on.
        if (bRuntime)
            NsEffectManager.AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);
    }
    
    public override void OnSetActiveRecursively(bool bActive)
    {
        if (m_LinkGameObject != null)
            NsEffectManager.SetActiveRecursively(m_LinkGameObject, bActive);
    }
}
