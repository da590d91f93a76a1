internal abstract partial record KeyedValue : IItemView
{
    private readonly LayerKind kind;

    private readonly int index;

    private Bounds bounds;

    /// <summary>
    /// Each derived record supplies its own key.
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
        private readonly PageSource source;

        public Segment(LayerKind kind, int index, Bounds bounds, PageSource source) : base(kind, index, bounds)
        {
            this.source = source;
        }
    }

    internal sealed partial record DualExtraKey : KeyedValue
    {
        /// <summary>
        /// Derived records add their sources to equality and hashing.
        /// </summary>
        private readonly PageSource primarySource;

        private readonly PageSource secondarySource;

        public DualExtraKey(LayerKind kind, int index, Bounds bounds, PageSource primarySource, PageSource secondarySource) : base(kind, index, bounds)
        {
            this.primarySource = primarySource;
            this.secondarySource = secondarySource;
        }
    }
}
