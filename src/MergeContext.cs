/// <summary>
/// Holds what one merge works on: the given lists themselves, not copies, and the target region. A
/// Copy of the target is kept as RootItem at construction, so reassigning TargetItem leaves
/// RootItem as it was. LastIndex starts as null.
/// </summary>
internal sealed class MergeContext
{
    public Region RootItem;

    public readonly System.Collections.Generic.List<ChartItem> Blocks;

    public readonly System.Collections.Generic.List<Region> Items;

    public readonly System.Collections.Generic.List<KeyedValue> Keys;

    public System.Nullable<int> LastIndex;

    public Region TargetItem;

    public MergeContext(System.Collections.Generic.List<ChartItem> blocks, System.Collections.Generic.List<Region> items, System.Collections.Generic.List<KeyedValue> keys, Region targetItem)
    {
        this.Blocks = blocks;
        this.Items = items;
        this.Keys = keys;
        this.TargetItem = targetItem;
        this.RootItem = targetItem.Copy();
    }
}
