using System;

/// <summary>
/// One child of a UILayerContainerAnim's list. Only the list of entries is read in this code.
/// </summary>
[Serializable]
public class AnimEntry
{
}

/// <summary>
/// One child of a UILayerContainerGo's list. Only the list of entries is read in this code.
/// </summary>
[Serializable]
public class GoEntry
{
}
