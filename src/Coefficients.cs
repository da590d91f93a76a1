/// <summary>
/// Holds three weights and four counters.
/// </summary>
internal sealed class Coefficients
{
    internal double weightA;
    internal double weightB;
    internal double weightC;
    private readonly int[] counts = new int[4];
}
