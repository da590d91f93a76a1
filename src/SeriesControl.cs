/// <summary>
/// Scales a polygon: a left press picks the polygon nearest the mouse and the point it is scaled
/// about, + and - scale it by 1.1, and a second press or Enter writes it in.
/// </summary>
internal sealed class SeriesControl : ISeriesBase, IInputHandler, IReadiness
{
    private Region region;

    private Bounds bounds;

    private double scale;

    /// <summary>
    /// All setup is left to the base constructor.
    /// </summary>
    internal SeriesControl(MainForm replay)
        : base(replay)
    {
    }

    public override bool IsReady() => region == null;

    public override void HandleMouse(System.Windows.Forms.MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button != System.Windows.Forms.MouseButtons.Left)
            return;
        if (region != null)
        {
            Commit();
            return;
        }
        (region, _) = NearestVertex(mousePoint);
        bounds = mousePoint;
        scale = 1d;
    }

    public override void HandleKey(System.Windows.Forms.KeyEventArgs e)
    {
        base.HandleKey(e);
        if (e.KeyCode == System.Windows.Forms.Keys.Add || e.KeyCode == System.Windows.Forms.Keys.Oemplus)
            scale *= 1.1d;
        else if (e.KeyCode == System.Windows.Forms.Keys.Subtract || e.KeyCode == System.Windows.Forms.Keys.OemMinus)
            scale /= 1.1d;
    }

    public override void Commit()
    {
        if (region != null)
        {
            for (int i = 0; i < region.Parts.Count; i++)
            {
                Bounds offset = region.Parts[i] - bounds;
                region.Parts[i] = bounds + new Bounds(offset.X * scale, offset.Y * scale);
            }
            context.OnLevelEdited();
        }
        Cancel();
    }

    public override void Cancel() => region = null;
}
