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

    public override bool IsReady() => throw new System.NotImplementedException();
}
