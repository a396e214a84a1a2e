/*
 * Base class with empty virtual hooks for a toggle turning on or off.
 */
using UnityEngine;

public class UIToggleActionBase : MonoBehaviour {

    public virtual void OnToggleOn()
    {

    }

    public virtual void OnToggleOff()
    {

    }
}
