internal sealed class ConfigurableLayer : ISeriesBase, IInputHandler, IReadiness
{
    private bool enabled;
    private LayerMode mode = LayerMode.Both;
    private int width = 1;

    internal ConfigurableLayer(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => throw new System.NotImplementedException();
}
