using UnityEngine;


public class NcDontActive : NcEffectBehaviour
{
    // Use this for initialization
    void Awake()
    {
        // Removes its whole GameObject as soon as it wakes. Destroy takes effect at the end of the
        // frame.
        Object.Destroy(gameObject);
    }

    void OnEnable()
    {
    }
}
