/// <summary>
/// A double setting parsed with double.Parse that starts at 0.
/// </summary>
internal sealed class ParsedDoubleSetting : ParserBase<double>
{
    public ParsedDoubleSetting() : base(double.Parse)
    {
        Value = 0d;
    }
}
