using System;

// The small dialogs' layouts belong to the options-and-dialogs issue.
internal sealed partial class AboutForm
{
    private void rm() => throw new NotImplementedException();
}

internal sealed partial class ListDialog
{
    private void wq() => throw new NotImplementedException();
}

internal sealed partial class TextViewDialog
{
    private void InitializeComponent() => throw new NotImplementedException();
}

internal sealed partial class ThresholdDialog
{
    private void InitializeComponent() => throw new NotImplementedException();
}

internal sealed partial class OptionsForm
{
    private void InitializeComponent() => throw new NotImplementedException();

    private void RefreshExcludeButtons(object sender, EventArgs e) => throw new NotImplementedException();

    private void RefreshPreview(object sender, EventArgs e) => throw new NotImplementedException();
}

internal sealed partial class FontPreviewDialog
{
    private void SetPreviewText(string text)
    {
        previewText = text;
    }
}

internal sealed class UpdateForm : FormBase
{
    public UpdateForm(ReleaseNote note) => throw new NotImplementedException();
}

internal sealed partial class ReleaseNote
{
    public string dsw { get; set; }
}

internal sealed partial class ShortcutMenuItem
{
    public string dsy { get => shortcutText; set => shortcutText = value; }
}

/// <summary>
/// Reads a member of any visibility by name; null when there is none.
/// </summary>
internal static class md
{
    internal static object czc(object target, string member)
    {
        return target?.GetType().GetProperty(member, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(target);
    }
}

/// <summary>
/// The program's shared icon.
/// </summary>
internal static class ks
{
    private static Icon icon;

    internal static Icon ejt() => icon ??= SystemIcons.Application;
}
