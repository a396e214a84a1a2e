// Stand-in for the platform's native dialog plug-in (an Android AlertDialog): it logs the dialog it shows and
// keeps it open until a button is pressed; a test presses one with Press(true/false).
using System;
using UnityEngine;

public class NativeDialog : IDialogInterface
{
    /// <summary>The dialog open now, or null.</summary>
    public static NativeDialog Current { get; private set; }

    public string title { get; private set; }
    public string message { get; private set; }
    public PlatformDialog.Type buttonType { get; private set; }
    public string positiveLabel { get; private set; }
    public string negativeLabel { get; private set; }
    Action _positive, _negative;

    public void Show(string message, PlatformDialog.Type buttonType) { Show(string.Empty, message, buttonType); }
    public void Show(string title, string message, PlatformDialog.Type buttonType)
    {
        this.title = title;
        this.message = message;
        this.buttonType = buttonType;
        Current = this;
        Debug.Log(string.Format("[dialog] {0}: {1} [{2}{3}]", title, message, positiveLabel,
            buttonType == PlatformDialog.Type.OKCancel ? " | " + negativeLabel : ""));
    }
    public void SetButtonLabel(string positive) { positiveLabel = positive; negativeLabel = null; }
    public void SetButtonLabel(string positive, string negative) { positiveLabel = positive; negativeLabel = negative; }
    public void SetPositiveDelegate(Action positiveDelegate) { _positive = positiveDelegate; }
    public void SetNegativeDelegate(Action negativeDelegate) { _negative = negativeDelegate; }
    public void Dismiss() { if (Current == this) Current = null; }

    /// <summary>Presses a button: the dialog closes and the button's callback runs.</summary>
    public void Press(bool positive)
    {
        Dismiss();
        Debug.Log("[dialog] pressed " + (positive ? positiveLabel : negativeLabel));
        (positive ? _positive : _negative)?.Invoke();
    }
}
