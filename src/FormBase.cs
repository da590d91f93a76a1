internal class FormBase : System.Windows.Forms.Form
{
    protected FormBase()
    {
        // The base constructor runs first, so every derived form has this icon before its own
        // constructor body.
        this.Icon = AppIcon.Get();
    }

    /// <summary>
    /// Opens a link's target; a target that cannot be opened is reported in a message.
    /// </summary>
    protected static void OpenLink(string target)
    {
        try
        {
            System.Diagnostics.Process.Start(target);
        }
        catch (System.ComponentModel.Win32Exception e)
        {
            ListViewSetup.ShowMessage(e.Message, Strings.Get(1873283907), MessageBoxIcon.Error);
        }
    }
}

/// <summary>
/// The program's shared icon.
/// </summary>
internal static class AppIcon
{
    private static Icon icon;

    internal static Icon Get() => icon ??= SystemIcons.Application;
}
