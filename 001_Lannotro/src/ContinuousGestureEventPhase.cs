/// <summary>
/// Enum used to describe the current state of continuous gestures (like hold and swipe).
/// </summary>
public enum ContinuousGestureEventPhase
{
    /// <summary>
    /// Initial state. When checked will always return None.
    /// </summary>
    None,

    /// <summary>
    /// Triggered when the gesture is first recognized.
    /// </summary>
    Started,

    /// <summary>
    /// Triggered whenever the gesture updates.
    /// </summary>
    Updated,

    /// <summary>
    /// Triggered when the gesture is no longer recognized.
    /// </summary>
    Ended
}
