/// <summary>
/// Adds only a private view field to its base; all behaviour comes from ISeriesBase.
/// </summary>
internal sealed class LevelSource : ISeriesBase, IInputHandler, IReadiness
{
    private LevelView view;

    internal LevelSource(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => throw new System.NotImplementedException();
}
