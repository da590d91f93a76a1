/*
 * A font dialog that keeps a piece of text taken from the dialog and keeps itself open after
 * errors. RunDialog shows an error message each time the base dialog throws ArgumentException and
 * then opens the dialog again. HookProc reads item 1137's text into previewText when command 1026
 * arrives. A set of other listed command values makes it post that same command to itself, so the
 * text is read again once that message has been handled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal sealed partial class FontPreviewDialog : FontDialog
{
    private const int WM_COMMAND = 273;

    private string previewText;
    private readonly IntPtr applyCommand = new IntPtr(1026);

    [DllImport("user32.dll", EntryPoint = "PostMessageW", ExactSpelling = true)]
    internal static extern int PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "GetDlgItemTextW", ExactSpelling = true)]
    internal static extern unsafe uint GetDlgItemText(IntPtr hDlg, int itemId, char* text, int maxCount);

    public FontPreviewDialog()
    {
        SetPreviewText(string.Empty);
    }

    private void SetPreviewText(string text)
    {
        previewText = text;
    }

    protected override bool RunDialog(IntPtr hWndOwner)
    {
        // The loop ends only when the base dialog returns normally.
        while (true)
        {
            try
            {
                return base.RunDialog(hWndOwner);
            }
            catch (ArgumentException)
            {
                ListViewSetup.ShowMessage(Strings.Get(1873315152), Strings.Get(1873283907), MessageBoxIcon.Error);
            }
        }
    }

    protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
    {
        if (msg == WM_COMMAND)
        {
            switch (wparam.ToInt32())
            {
                case 1026:
                    // GetDlgItemText copies at most 99 characters plus a terminating null, so
                    // longer text is cut short.
                    char[] buffer = new char[100];
                    unsafe
                    {
                        // fixed pins the array, so the native call can write into it without the
                        // garbage collector moving it.
                        fixed (char* text = buffer)
                        {
                            GetDlgItemText(hWnd, 1137, text, buffer.Length);
                        }
                    }
                    SetPreviewText(new string(buffer));
                    break;
                case 1040:
                case 1041:
                case 66672:
                case 66673:
                case 66674:
                case 328818:
                    // PostMessage queues the command instead of handling it now, so the text is
                    // read after the current message is done.
                    PostMessage(hWnd, WM_COMMAND, applyCommand, IntPtr.Zero);
                    break;
            }
        }

        try
        {
            return base.HookProc(hWnd, msg, wparam, lparam);
        }
        catch (ArgumentException)
        {
            // A zero return leaves the message to the dialog's default handling.
            return IntPtr.Zero;
        }
    }
}
