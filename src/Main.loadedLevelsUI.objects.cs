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

    public override bool IsReady() => throw new System.NotImplementedException();
}
