/// <summary>
/// Codes three pointer events as 1 to 3, so zero, the default, names none.
/// </summary>
public enum ColliderButtonEvent
{
    onClick = 1,
    onPointerDown = 2,
    onPointerUp = 3,
}
