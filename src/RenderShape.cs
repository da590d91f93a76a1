/// <summary>
/// Holds mutable drawing state: an anchor, a dirty flag, sets of visited and pending ids, and a
/// list of pending regions. HighlightedIds reads and replaces PendingIds itself, not a copy of it.
/// </summary>
internal sealed class RenderShape
{
    internal Bounds AnchorDate;

    internal bool IsDirty;

    internal readonly System.Collections.Generic.HashSet<int> VisitedIds = new System.Collections.Generic.HashSet<int>();

    internal System.Collections.Generic.HashSet<int> PendingIds = new System.Collections.Generic.HashSet<int>();

    internal System.Collections.Generic.HashSet<int> HighlightedIds { get => PendingIds; set => PendingIds = value; }

    internal System.Collections.Generic.List<Region> PendingItems = new System.Collections.Generic.List<Region>();

    public RenderShape()
    {
    }
}
