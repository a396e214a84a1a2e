/// <summary>
/// Two tab kinds, with Button at 0 and Toggle at 1.
/// </summary>
public enum TabType
{
    Button = 0,
    Toggle = 1,
}
