internal abstract partial record KeyedValue : IItemView
{
    private readonly LayerKind kind;

    private readonly int index;

    private Bounds bounds;

    /// <summary>
    /// Both subclasses return index, the same value that GetWeight gives.
    /// </summary>
    internal abstract double ComputeKey();

    protected KeyedValue(LayerKind kind, int index, Bounds bounds)
    {
        this.kind = kind;
        this.index = index;
        this.bounds = bounds;
    }

    internal sealed partial record Segment : KeyedValue
    {
        /// <summary>
        /// As a record field, source takes part in the record's equality, alongside kind, index,
        /// bounds and State.
        /// </summary>
        private readonly ImageCacheKey source;

        public Segment(LayerKind kind, int index, Bounds bounds, ImageCacheKey source) : base(kind, index, bounds)
        {
            this.source = source;
        }
    }

    internal sealed partial record DualExtraKey : KeyedValue
    {
        private readonly ImageCacheKey primarySource;

        private readonly ImageCacheKey secondarySource;

        public DualExtraKey(LayerKind kind, int index, Bounds bounds, ImageCacheKey primarySource, ImageCacheKey secondarySource) : base(kind, index, bounds)
        {
            this.primarySource = primarySource;
            this.secondarySource = secondarySource;
        }
    }
}

internal abstract partial record KeyedValue
{
    public double GetWeight() => index;

    public void SetState(ItemState state) => State = state;

    /// <summary>
    /// State is a field of the record, so two values that match in every other field stop being
    /// equal once SetState gives them different states.
    /// </summary>
    internal ItemState State;

    internal Bounds Position => bounds;

    /// <summary>
    /// Writes the level file's picture record: picture, texture and mask names, position,
    /// distance and clipping.
    /// </summary>
    internal abstract void Write(System.IO.BinaryWriter writer);

    /// <summary>
    /// The field order is fixed: three NUL-padded 10-byte names, then X, Y, index, and finally kind
    /// as an int. WriteName throws on a name longer than 10 bytes. Each number uses the
    /// BinaryWriter overload for its own type.
    /// </summary>
    private void Write(System.IO.BinaryWriter writer, string picture, string texture, string mask)
    {
        BinaryHelpers.WriteName(writer, picture, 10);
        BinaryHelpers.WriteName(writer, texture, 10);
        BinaryHelpers.WriteName(writer, mask, 10);
        writer.Write(bounds.X);
        writer.Write(bounds.Y);
        writer.Write(index);
        writer.Write((int)kind);
    }

    internal sealed partial record Segment
    {
        internal override double ComputeKey() => index;

        /// <summary>
        /// A Segment fills only the picture name; texture and mask are written empty.
        /// </summary>
        internal override void Write(System.IO.BinaryWriter writer) => Write(writer, source.ToKey(), "", "");
    }

    internal sealed partial record DualExtraKey
    {
        internal override double ComputeKey() => index;

        /// <summary>
        /// A DualExtraKey leaves the picture name empty and writes its two sources as texture and
        /// mask, in that order.
        /// </summary>
        internal override void Write(System.IO.BinaryWriter writer) => Write(writer, "", primarySource.ToKey(), secondarySource.ToKey());
    }
}
