internal sealed class ControlBinder
{
    private readonly System.Windows.Forms.Form form;

    private readonly System.EventHandler handler;

    /// <summary>
    /// The list is kept by reference, so later edits by the caller are seen here.
    /// </summary>
    private readonly System.Collections.Generic.List<System.Windows.Forms.Control> controls;

    private System.Windows.Forms.FormWindowState windowState;

    private bool isFullScreen;

    public ControlBinder(System.Windows.Forms.Form form, System.EventHandler handler, System.Collections.Generic.List<System.Windows.Forms.Control> controls)
    {
        this.form = form;
        this.handler = handler;
        this.controls = controls;
        // Entering full screen copies the state again, so the one restored is the state the
        // form had then.
        this.windowState = form.WindowState;
    }

    /// <summary>
    /// Full screen is a maximized window without border or bars; leaving it gives back the bars,
    /// the border and the window state the form had on entering.
    /// </summary>
    public void ToggleFullScreen()
    {
        isFullScreen = !isFullScreen;
        if (isFullScreen)
        {
            windowState = form.WindowState;
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            form.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            HideToolbars();
        }
        else
        {
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            form.WindowState = windowState;
            ShowToolbars();
        }
        handler(form, System.EventArgs.Empty);
    }

    public void HideToolbars() => controls.ForEach(control => control.Visible = false);

    public void ShowToolbars() => controls.ForEach(control => control.Visible = true);
}
