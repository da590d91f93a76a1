/// <summary>
/// Holds three weights and four counters; the view keeps the viewport's size in the last two.
/// </summary>
internal sealed class Coefficients
{
    internal double zoom;
    internal double centerX;
    internal double centerY;
    internal readonly int[] counts = new int[4];
}
