/// <summary>
/// Key records compared by value: EmptyKey holds nothing, and PayloadKey compares by the Region it
/// holds.
/// </summary>
internal abstract record EquatableKey
{
    internal sealed record EmptyKey : EquatableKey;

    internal sealed record PayloadKey : EquatableKey
    {
        private readonly Region region;

        public PayloadKey(Region region)
        {
            this.region = region;
        }
    }
}
