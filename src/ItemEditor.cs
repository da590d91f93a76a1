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

    public override bool IsReady() => throw new System.NotImplementedException();
}
