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
}
