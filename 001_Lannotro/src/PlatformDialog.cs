using System;

/// <summary>
/// The platform's native dialog, shown through IDialogInterface.
/// </summary>
public static class PlatformDialog
{
    public enum Type
    {
        SubmitOnly,
        OKCancel,
    }

    private static IDialogInterface _dialog;

    private static IDialogInterface dialog
    {
        get
        {
            if (_dialog == null)
            {
                _dialog = new NativeDialog();
            }
            return _dialog;
        }
    }

    /// <summary>
    /// Labels of the buttons of the next dialog: the first goes with the first callback of Show.
    /// </summary>
    public static void SetButtonLabel(string positive)
    {
        dialog.SetButtonLabel(positive);
    }

    public static void SetButtonLabel(string positive, string negative)
    {
        dialog.SetButtonLabel(positive, negative);
    }

    public static void Show(string title, string message, Type buttonType, Action positiveDelegate)
    {
        Show(title, message, buttonType, positiveDelegate, null);
    }

    public static void Show(string title, string message, Type buttonType, Action positiveDelegate, Action negativeDelegate)
    {
        dialog.SetPositiveDelegate(positiveDelegate);
        dialog.SetNegativeDelegate(negativeDelegate);
        dialog.Show(title, message, buttonType);
    }
}
