using UnityEngine;

/// <summary>
/// Base of the movement paths of projectiles. A paused trajectory holds where it is.
/// </summary>
public class Trajectory : MonoBehaviour
{
    private bool _isPause;

    public bool IsPause()
    {
        return _isPause;
    }

    public void SetPauseState(bool state)
    {
        _isPause = state;
    }
}
