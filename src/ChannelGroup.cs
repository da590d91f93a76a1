internal sealed partial class ChannelGroup
{
  internal List<FolderItem> cxm;

  internal List<FileItem> cxn;

  /// <summary>
  /// Both lists start empty rather than null.
  /// </summary>
  public ChannelGroup()
  {
    cxm = new List<FolderItem>();
    cxn = new List<FileItem>();
  }
}
