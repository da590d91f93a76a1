/// <summary>
/// Pans the view: a left press holds the level point under the mouse, and dragging keeps it
/// there. It never edits the level, so it is always idle.
/// </summary>
internal sealed class LevelSource : ISeriesBase, IInputHandler, IReadiness
{
    private LevelView view;

    internal LevelSource(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => true;

    public override void HandleMouse(MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button == MouseButtons.Left)
            view = new LevelView { Anchor = mousePoint };
    }

    public override void HandleElement(Bounds bounds)
    {
        base.HandleElement(bounds);
        if (view == null)
            return;
        // The drag ends with the button's release.
        if (Control.MouseButtons != MouseButtons.Left)
            view = null;
        else
            context.View.Pan(view.Anchor - bounds);
    }

    public override void Cancel() => view = null;
}
