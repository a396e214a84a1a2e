/*
 * Swaps an Image's sprite to match a button state: SetSprite maps the state to one of four sprite
 * fields and assigns it. Awake takes the Image from the same object when none was set in the
 * inspector; if there is still none, SetSprite does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets an Image's sprite for each button state, beside UITextColorChange. A state whose sprite is
/// left null changes nothing.
/// </summary>
public class UISpriteChange : MonoBehaviour {

    [SerializeField]
    private Image _image = null;

    public Sprite spriteNormal;
    public Sprite spriteHighLighted;
    public Sprite spriteDisable;
    public Sprite spritePress;

    void Awake() {
        if (_image == null) {
            _image = GetComponent<Image>();
        }
    }

    public void SetSprite(UISpriteState state) {
        Sprite sprite = null;
        switch (state) {
            case UISpriteState.Normal:
                sprite = spriteNormal;
                break;

            case UISpriteState.HighLighted:
                sprite = spriteHighLighted;
                break;

            case UISpriteState.Disable:
                sprite = spriteDisable;
                break;

            case UISpriteState.Press:
                sprite = spritePress;
                break;
        }

        // A state matching none of the four cases leaves sprite null, so the current sprite stays.
        if (null != _image && null != sprite) {
            _image.sprite = sprite;
        }
    }
}
