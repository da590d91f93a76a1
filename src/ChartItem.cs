internal sealed partial class ChartItem : IItemView
{
    internal int Animation;

    internal MatchKind Mode;

    private Bounds position;

    internal readonly LayerMode Kind;

    internal ChartItem(Bounds bounds, LayerMode kind, MatchKind mode, int animation = 1)
    {
        SetPosition(bounds);
        Kind = kind;
        Mode = mode;
        // Clamped to 1..9, so 0 becomes 1 and 12 becomes 9.
        Animation = System.Math.Min(System.Math.Max(animation, 1), 9);
    }

    /// <summary>
    /// Copy constructor. The position passes through SetPosition; the other fields are copied.
    /// </summary>
    private ChartItem(ChartItem other)
    {
        Animation = other.Animation;
        Mode = other.Mode;
        SetPosition(other.GetPosition());
        Kind = other.Kind;
    }

    internal void SetPosition(Bounds bounds) => position = bounds;

    internal Bounds GetPosition() => position;

    /// <summary>
    /// Objects are drawn in the order of their kind.
    /// </summary>
    public double GetWeight() => (int)Kind;

    public void SetState(ItemState state) => State = state;

    internal ItemState State;
}

/// <summary>
/// The kind of a level object, numbered as in the level file; Both (0) is ConfigurableLayer's.
/// </summary>
internal enum LayerMode { Both, Flower, Apple, Killer, Start }
