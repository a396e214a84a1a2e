// Stand-in for FXMaker's NsEffectManager: speed changes and recursive activation of an effect
// object, told to each NcEffectBehaviour below it.
using UnityEngine;

public class NsEffectManager : MonoBehaviour
{
    public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
    {
        if (target == null)
            return;
        foreach (NcEffectBehaviour com in target.GetComponentsInChildren<NcEffectBehaviour>(true))
            com.OnUpdateEffectSpeed(fSpeedRate, true);
    }

    public static void SetActiveRecursively(GameObject target, bool bActive)
    {
        if (target == null)
            return;
        foreach (NcEffectBehaviour com in target.GetComponentsInChildren<NcEffectBehaviour>(true))
            com.OnSetActiveRecursively(bActive);
        target.SetActive(bActive);
    }
}
