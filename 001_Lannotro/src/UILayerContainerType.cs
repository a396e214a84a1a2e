/// <summary>
/// The type of Container used by this layer.
/// The Container affects every item inside it, its visibility.
/// When the graphic is disabled, the item won't be processed.
///     Reference : MaskableGraphic.IsActive()
/// </summary>
[System.Serializable]
public enum UILayerContainerType
{
    /// <summary>
    /// Everything is going to be visible and active.
    /// </summary>
    None,
    /// <summary>
    /// Visible and active.
    /// </summary>
    Normal,
    /// <summary>
    /// This container is only for SELECTABLE items. Visible and active.
    /// </summary>
    Active,
    /// <summary>
    /// Still be visible but not active.
    /// </summary>
    InActive,
    /// <summary>
    /// Slightly visible and not active.
    /// </summary>
    Press,
    /// <summary>
    /// Completely invisible and not active.
    /// </summary>
    Disable,
    /// <summary>
    /// COUNT is 6, the number of container types above. Keep it last so it can size per-type arrays
    /// and bound loops.
    /// </summary>
    COUNT,
}
