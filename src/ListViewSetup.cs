using System;
using System.Windows.Forms;
using BrightIdeasSoftware;

internal static class ListViewSetup
{
    internal static void ShowMessage(string text, string caption, MessageBoxIcon icon) => MessageBox.Show(text, caption, MessageBoxButtons.OK, icon);

    internal static void Configure<T>(ObjectListView list, bool allProperties) => throw new NotImplementedException();

    /// <summary>
    /// Styling only; the stand-in list has per-item tooltips, so there is nothing to style.
    /// </summary>
    internal static void ApplyToolTipStyle(ToolTip toolTip)
    {
    }
}
