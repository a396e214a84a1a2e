/*
 * Applies one of four presets (normal, highlighted, disabled, pressed) to a Text colour, its
 * Shadow and Outline colours, and a font size, chosen by the UISpriteState passed to SetStatus.
 * Each referenced component is optional, and null ones are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextColorChange : MonoBehaviour {

    [SerializeField]
    private Text _text = null;
    [SerializeField]
    private Shadow _shadow = null;
    [SerializeField]
    private Outline _outline = null;
    /// <summary>
    /// Only fontSize is written to this reference; it may be the same Text as _text or a different
    /// one.
    /// </summary>
    [SerializeField]
    private Text _textFontSize = null;

    /// <summary>
    /// Every colour defaults to white and every size to 26, so a preset left unset in the inspector
    /// applies white and 26.
    /// </summary>
    public Color textNormal = Color.white;
    public Color textHighLighted = Color.white;
    public Color textDisable = Color.white;
    public Color textPress = Color.white;

    public Color shadowNormal = Color.white;
    public Color shadowHighLighted = Color.white;
    public Color shadowDisable = Color.white;
    public Color shadowPress = Color.white;

    public Color outLineNormal = Color.white;
    public Color outLineHighLighted = Color.white;
    public Color outLineDisable = Color.white;
    public Color outLinePress = Color.white;

    public int textFontSizeNormal = 26;
    public int textFontSizeHighLighted = 26;
    public int textFontSizeDisable = 26;
    public int textFontSizePress = 26;

    public void SetStatus(UISpriteState state) {
        // A state value outside these four cases changes nothing.
        switch (state) {
            case UISpriteState.Normal:
                SetNormal();
                break;

            case UISpriteState.HighLighted:
                SetHigh();
                break;

            case UISpriteState.Disable:
                SetDisable();
                break;

            case UISpriteState.Press:
                SetPress();
                break;
        }
    }

    /// <summary>
    /// Each of the four setters writes its own colours and size to whichever of the four targets is
    /// assigned.
    /// </summary>
    private void SetNormal() {
        if (null != _text) {
            _text.color = textNormal;
        }

        if (null != _shadow) {
            _shadow.effectColor = shadowNormal;
        }

        if (null != _outline) {
            _outline.effectColor = outLineNormal;
        }

        if( null != _textFontSize) {
            _textFontSize.fontSize = textFontSizeNormal;
        }

    }

    private void SetHigh() {
        if (null != _text) {
            _text.color = textHighLighted;
        }

        if (null != _shadow) {
            _shadow.effectColor = shadowHighLighted;
        }

        if (null != _outline) {
            _outline.effectColor = outLineHighLighted;
        }

        if( null != _textFontSize) {
            _textFontSize.fontSize = textFontSizeHighLighted;
        }
    }

    private void SetDisable() {
        if (null != _text) {
            _text.color = textDisable;
        }

        if (null != _shadow) {
            _shadow.effectColor = shadowDisable;
        }

        if (null != _outline) {
            _outline.effectColor = outLineDisable;
        }

        if( null != _textFontSize) {
            _textFontSize.fontSize = textFontSizeDisable;
        }
    }

    private void SetPress() {
        if (null != _text) {
            _text.color = textPress;
        }

        if (null != _shadow) {
            _shadow.effectColor = shadowPress;
        }

        if (null != _outline) {
            _outline.effectColor = outLinePress;
        }

        if( null != _textFontSize) {
            _textFontSize.fontSize = textFontSizePress;
        }
    }
}
