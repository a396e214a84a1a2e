namespace LannotroSDK
{
    /// <summary>
    /// The publisher whose SDK signs the player in.
    /// </summary>
    public enum EPartnerCorp
    {
        None = 0,
        Dranonex = 1,
    }
}
