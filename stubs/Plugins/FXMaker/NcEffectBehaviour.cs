// Stand-in for FXMaker's NcEffectBehaviour: the base of its effect scripts, which hear speed changes
// and recursive activation made through NsEffectManager.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
    }

    public virtual void OnSetActiveRecursively(bool bActive)
    {
    }
}
