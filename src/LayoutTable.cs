/// <summary>
/// Rows of column cells; the outer list reference never changes.
/// </summary>
internal sealed class LayoutTable
{
  public readonly List<List<ColumnCell>> rows = new List<List<ColumnCell>>();
}
