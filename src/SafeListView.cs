/*
 * Object list view whose window procedure swallows an ArgumentNullException for one parameter name
 * and lets all others through.
 */
using System;
using System.Windows.Forms;
using BrightIdeasSoftware;

internal sealed class SafeListView : ObjectListView
{
    protected override void WndProc(ref Message message)
    {
        try
        {
            base.WndProc(ref message);
        }
        catch (ArgumentNullException e) when (e.ParamName == Strings.Get(1873315500))
        {
        }
    }
}
