internal sealed class GeometryOperations : ISeriesBase, IInputHandler, IReadiness
{
    private GeometrySource source;
    private Region region;

    internal GeometryOperations(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => throw new System.NotImplementedException();
}
