/// <summary>
/// Holds a cache and a watcher; the constructor only forwards the form to the base.
/// </summary>
internal sealed class LevelLoader : ISeriesBase, IInputHandler, IReadiness
{
    private LevelCache cache;
    private LevelWatcher watcher;

    internal LevelLoader(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => throw new System.NotImplementedException();
}
