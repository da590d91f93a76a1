using System;
using System.Windows.Forms;
using BrightIdeasSoftware;

internal static class ListViewSetup
{
    internal static void ShowMessage(string text, string caption, MessageBoxIcon icon) => MessageBox.Show(text, caption, MessageBoxButtons.OK, icon);

    /// <summary>
    /// One column per public property of T, named after it; without allProperties none is added,
    /// as no property is marked for a column.
    /// </summary>
    internal static void Configure<T>(ObjectListView list, bool allProperties)
    {
        if (allProperties)
        {
            foreach (System.Reflection.PropertyInfo property in typeof(T).GetProperties())
            {
                list.Columns.Add(new OLVColumn { Text = property.Name, AspectName = property.Name });
            }
        }
    }

    /// <summary>
    /// Styling only; the stand-in list has per-item tooltips, so there is nothing to style.
    /// </summary>
    internal static void ApplyToolTipStyle(ToolTip toolTip)
    {
    }
}
