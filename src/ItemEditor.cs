/// <summary>
/// Moves a polygon: a left press picks the polygon nearest the mouse, the arrow keys nudge it by
/// stepSize, and a second press or Enter moves it as far as the mouse went since the pick.
/// </summary>
internal sealed class ItemEditor : ISeriesBase, IInputHandler, IReadiness
{
    private Region currentRegion;

    private System.Nullable<Bounds> anchorBounds;

    /// <summary>
    /// Step defaults to 10. anchorBounds stays null until it is set.
    /// </summary>
    private int stepSize = 10;

    internal ItemEditor(MainForm mainForm) : base(mainForm)
    {
    }

    public override bool IsReady() => currentRegion == null;

    public override void HandleMouse(MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button != MouseButtons.Left)
            return;
        if (currentRegion != null)
        {
            Commit();
            return;
        }
        (currentRegion, _) = NearestVertex(mousePoint);
        anchorBounds = mousePoint;
    }

    public override void HandleKey(KeyEventArgs e)
    {
        base.HandleKey(e);
        // Moving the anchor the other way moves the polygon the key's way.
        if (e.KeyCode == Keys.Left)
            anchorBounds += new Bounds(stepSize, 0d);
        else if (e.KeyCode == Keys.Right)
            anchorBounds -= new Bounds(stepSize, 0d);
        else if (e.KeyCode == Keys.Up)
            anchorBounds += new Bounds(0d, stepSize);
        else if (e.KeyCode == Keys.Down)
            anchorBounds -= new Bounds(0d, stepSize);
    }

    public override void Commit()
    {
        if (currentRegion != null)
        {
            Bounds offset = mousePoint - anchorBounds.Value;
            for (int i = 0; i < currentRegion.Parts.Count; i++)
                currentRegion.Parts[i] += offset;
            context.OnLevelEdited();
        }
        Cancel();
    }

    public override void Cancel()
    {
        currentRegion = null;
        anchorBounds = null;
    }
}
