/// <summary>
/// A record holding a path. GetFullPath resolves the path against the current directory on each
/// call.
/// </summary>
internal sealed record SelectionOptions
{
    private readonly string path;

    private System.IO.FileInfo fileInfo;

    public SelectionOptions(string path)
    {
        this.path = path;
    }

    internal string GetPath() => path;

    internal string GetFullPath() => System.IO.Path.GetFullPath(path);
}
