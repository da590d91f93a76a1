internal sealed class GroupEditor : ISeriesBase, IInputHandler, IReadiness
{
    private Region currentRegion;

    private ISeriesBase.BindingKey.RangeBindingKey bindingKey;

    /// <summary>
    /// Null until an anchor is set, so check HasValue before reading it.
    /// </summary>
    private System.Nullable<Bounds> anchorBounds;

    internal GroupEditor(MainForm mainForm) : base(mainForm)
    {
    }

    public override bool IsReady() => throw new System.NotImplementedException();
}
