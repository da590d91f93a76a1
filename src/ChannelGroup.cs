internal sealed partial class ChannelGroup
{
  internal List<FolderItem> Folders;

  internal List<FileItem> Files;

  /// <summary>
  /// Both lists start empty, so callers can add without null checks.
  /// </summary>
  public ChannelGroup()
  {
    Folders = new List<FolderItem>();
    Files = new List<FileItem>();
  }
}
