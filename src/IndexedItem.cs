/// <summary>
/// Pairs a chart item with an integer index in two writable public fields.
/// </summary>
internal sealed class IndexedItem
{
    public int Index;

    public ChartItem Item;

    public IndexedItem(int i, ChartItem item)
    {
        Index = i;
        Item = item;
    }
}
