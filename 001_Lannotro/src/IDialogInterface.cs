/*
 * Declares a dialog contract in which Show takes an optional title and a PlatformDialog.Type,
 * while button labels and Action callbacks are set through separate calls.
 */
using System;

public interface IDialogInterface
{
    void Show(string message, PlatformDialog.Type buttonType);
    void Show(string title, string message, PlatformDialog.Type buttonType);
    void SetButtonLabel(string positive);
    void SetButtonLabel(string positive, string negative);
    void SetPositiveDelegate(Action positiveDelegate);
    void SetNegativeDelegate(Action negativeDelegate);
    void Dismiss();
}
