using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The game's static helpers and the delegate types its UI and Lua callbacks use.
/// </summary>
public static partial class Util
{
    public delegate void VoidDelegate(GameObject go, PointerEventData eventData);
    public delegate void DragDelegate(PointerEventData eventData);
    public delegate void BoolDelagete(bool value);
    public delegate void VoidDelegateXArgs(params object[] args);
}
