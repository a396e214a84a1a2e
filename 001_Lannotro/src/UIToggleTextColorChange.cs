/*
 * Sets the text colour state to highlighted while the toggle is on and to normal while it is off,
 * through a UITextColorChange on the same object.
 */
using UnityEngine;

public class UIToggleTextColorChange : UIToggleActionBase {

    UITextColorChange uiTextColorChange;

    void Awake()
    {
        // A UITextColorChange must be present on this object, because both handlers call it
        // without a null check.
        uiTextColorChange = this.gameObject.GetComponent<UITextColorChange>();

    }
    public override void OnToggleOn()
    {
        uiTextColorChange.SetStatus(UISpriteState.HighLighted);
        base.OnToggleOn();
    }

    public override void OnToggleOff()
    {
        uiTextColorChange.SetStatus(UISpriteState.Normal);
        base.OnToggleOff();
    }
}
