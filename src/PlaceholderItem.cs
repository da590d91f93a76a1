/// <summary>
/// A Profile subtype whose constructor adds nothing to the base.
/// </summary>
internal sealed class PlaceholderItem : Profile
{
  public PlaceholderItem()
  {
  }
}
