/// <summary>
/// Enum used to describe the current state of a hover gesture. A hover is defined as the pointer hovering over a gesture surface but not being close enough to it to start a drag.
/// </summary>
public enum HoverEventPhase
{
    /// <summary>
    /// Initial state. When checked will always return None.
    /// </summary>
    None,

    /// <summary>
    /// Triggered when the pointer initially enters the hover area.
    /// </summary>
    Enter,

    /// <summary>
    /// Triggered when pointer leaves the hover area.
    /// </summary>
    Exit
}
