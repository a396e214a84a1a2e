/// <summary>
/// A serializable enum numbered implicitly: None 0, Scale 1, Position 2.
/// </summary>
[System.Serializable]
public enum UIAnimType
{
    None,
    Scale,
    Position
}
