/// <summary>
/// Takes the level back as its file holds it: choosing the tool reads the file into the cache
/// and watches it, a change on disk makes the cache stale, and a left press or Enter puts the
/// file's polygons, objects and pictures in place of the level's.
/// </summary>
internal sealed class LevelLoader : ISeriesBase, IInputHandler, IReadiness
{
    private LevelCache cache;
    private LevelWatcher watcher;

    internal LevelLoader(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => true;

    public override void Activate()
    {
        string path = context.FilePath;
        if (path == null)
            return;
        watcher = new LevelWatcher { Path = System.IO.Path.GetDirectoryName(path), Filter = System.IO.Path.GetFileName(path), SynchronizingObject = context };
        // The file is read again when it is next needed.
        watcher.Changed += (sender, e) => cache = null;
        watcher.EnableRaisingEvents = true;
        cache = new LevelCache { Level = Entry.Load(path) };
    }

    public override void Deactivate()
    {
        watcher?.Dispose();
        watcher = null;
        cache = null;
    }

    public override void HandleMouse(MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button == MouseButtons.Left)
            Commit();
    }

    public override void Commit()
    {
        if (watcher == null)
            return;
        Entry file = (cache ?? new LevelCache { Level = Entry.Load(System.IO.Path.Combine(watcher.Path, watcher.Filter)) }).Level;
        Level.Polygons.Clear();
        Level.Polygons.AddRange(file.Polygons);
        Level.Objects.Clear();
        Level.Objects.AddRange(file.Objects);
        Level.Pictures.Clear();
        Level.Pictures.AddRange(file.Pictures);
        // The file's regions now belong to the level, so the next commit reads it again.
        cache = null;
        context.OnLevelEdited();
    }
}
