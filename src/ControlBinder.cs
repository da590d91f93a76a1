internal sealed class ControlBinder
{
    private readonly System.Windows.Forms.Form form;

    private readonly System.EventHandler handler;

    /// <summary>
    /// The list is kept by reference, so later edits by the caller are seen here.
    /// </summary>
    private readonly System.Collections.Generic.List<System.Windows.Forms.Control> controls;

    private System.Windows.Forms.FormWindowState windowState;

    private bool isActive;

    public ControlBinder(System.Windows.Forms.Form form, System.EventHandler handler, System.Collections.Generic.List<System.Windows.Forms.Control> controls)
    {
        this.form = form;
        this.handler = handler;
        this.controls = controls;
        // WindowState is an enum copied at construction. It does not follow later changes on the
        // form.
        this.windowState = form.WindowState;
    }

    public void ToggleFullScreen() => throw new System.NotImplementedException();

    public void HideToolbars() => throw new System.NotImplementedException();

    public void ShowToolbars() => throw new System.NotImplementedException();
}
