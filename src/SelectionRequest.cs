/// <summary>
/// Pairs an Entry with its SelectionOptions; as records, two requests are equal when both of their
/// fields are equal.
/// </summary>
internal sealed record SelectionRequest
{
    private readonly Entry entry;

    private readonly SelectionOptions options;

    public SelectionRequest(Entry entry, SelectionOptions options)
    {
        this.entry = entry;
        this.options = options;
    }

    internal SelectionOptions Items => options;

    internal Entry GetEntry() => entry;
}
