/*
 * Shows the highlighted sprite while the toggle is on and the normal sprite while it is off,
 * through a UISpriteChange on the same object.
 */
using UnityEngine;

public class UIToggleSpriteChange : UIToggleActionBase {
    UISpriteChange uiSpriteChange;

    void Awake()
    {
        // A UISpriteChange must be present on this object, because both handlers use it without a
        // null check.
        uiSpriteChange = this.gameObject.GetComponent<UISpriteChange>();

    }
    public override void OnToggleOn()
    {
        uiSpriteChange.SetSprite(UISpriteState.HighLighted);
        base.OnToggleOn();
    }

    public override void OnToggleOff()
    {
        uiSpriteChange.SetSprite(UISpriteState.Normal);
        base.OnToggleOff();
    }

}
