internal sealed partial class ChannelGroup
{
  /// <summary>
  /// Both lists start empty rather than null.
  /// </summary>
  public ChannelGroup()
  {
    cxm = new List<FolderItem>();
    cxn = new List<FileItem>();
  }
}
