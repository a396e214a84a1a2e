/// <summary>
/// Four sprite states numbered 0 to 3, with Normal as zero and the default.
/// </summary>
public enum UISpriteState
{
    Normal = 0,
    HighLighted = 1,
    Press = 2,
    Disable = 3,
}
