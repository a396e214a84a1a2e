using UnityEngine;

/// <summary>
/// A MonoBehaviour counted by ObjectTracker from Awake until OnDestroy.
/// </summary>
public class MonoTracker : MonoBehaviour
{
    protected virtual void Awake()
    {
        ObjectTracker.Track(GetType(), 1);
    }

    protected virtual void OnDestroy()
    {
        ObjectTracker.Track(GetType(), -1);
    }
}
