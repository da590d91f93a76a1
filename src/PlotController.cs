/// <summary>
/// Adds regular polygons: a left press places one centred on the mouse, with pointCount corners
/// (+ and - change it within 3 to maxPoints) at spacing × scale from the centre (* and / double
/// and halve the scale); Enter adds the placed ones to the level.
/// </summary>
internal sealed class PlotController : ISeriesBase, IInputHandler, IReadiness
{
    private bool isActive;

    private EquatableKey activeKey;

    private System.Collections.Generic.List<Region> regions = new System.Collections.Generic.List<Region>();

    /// <summary>
    /// Defaults: 3 points with maxPoints 50, spacing 10 and scale 1.
    /// </summary>
    private int pointCount = 3;

    private int maxPoints = 50;

    private double spacing = 10d;

    private double scale = 1d;

    internal PlotController(MainForm mainForm) : base(mainForm)
    {
    }

    public override bool IsReady() => !isActive;

    public override void HandleMouse(MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button != MouseButtons.Left)
            return;
        var corners = new System.Collections.Generic.List<Bounds>();
        for (int i = 0; i < pointCount; i++)
        {
            double angle = 2d * System.Math.PI * i / pointCount;
            corners.Add(mousePoint + new Bounds(System.Math.Cos(angle) * spacing * scale, System.Math.Sin(angle) * spacing * scale));
        }
        regions.Add(new Region(corners));
        isActive = true;
    }

    public override void HandleKey(KeyEventArgs e)
    {
        base.HandleKey(e);
        if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Oemplus)
            pointCount = System.Math.Min(pointCount + 1, maxPoints);
        else if (e.KeyCode == Keys.Subtract || e.KeyCode == Keys.OemMinus)
            pointCount = System.Math.Max(pointCount - 1, 3);
        else if (e.KeyCode == Keys.Multiply)
            scale *= 2d;
        else if (e.KeyCode == Keys.Divide)
            scale /= 2d;
    }

    public override void Commit()
    {
        if (isActive)
        {
            Level.Polygons.AddRange(regions);
            context.OnLevelEdited();
        }
        Cancel();
    }

    public override void Cancel()
    {
        regions = new System.Collections.Generic.List<Region>();
        isActive = false;
    }
}
