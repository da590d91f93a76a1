/// <summary>
/// A Profile holding one double, set on construction and writable afterwards.
/// </summary>
internal sealed class ScalarValue : Profile
{
    public double Value;

    public ScalarValue(double value)
    {
        Value = value;
    }
}
