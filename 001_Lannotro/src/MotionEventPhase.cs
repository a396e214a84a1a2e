/// <summary>
/// Enum used to describe the current state of a motion gesture. A motion is defined as pointers moving with a fair amount of momentum. This is distinct from a drag in that the speed of the movement is taken into account.
/// </summary>
public enum MotionEventPhase
{
    /// <summary>
    /// Initial state. When checked will always return None.
    /// </summary>
    None,

    /// <summary>
    /// Triggered when a motion is first recognized.
    /// </summary>
    Started,

    /// <summary>
    /// Triggered whenever motion of the pointers is updated.
    /// </summary>
    Updated,

    /// <summary>
    /// Triggered when a recognized motion is no longer detected.
    /// </summary>
    Ended
}
