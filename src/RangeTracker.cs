/// <summary>
/// Minima start at their type's largest value, so the first value seen replaces them; maxima start
/// at the lowest double and at zero.
/// </summary>
internal sealed class RangeTracker : RangeBase
{
    private double maxValue;
    private double minValue;
    private int minColumn;
    private int minRow;
    private int maxColumn;
    private int maxRow;
    private readonly SourceGrid grid;

    public RangeTracker(RangeBase source)
    {
        maxValue = double.MinValue;
        minValue = double.MaxValue;
        grid = source.Source;
        Mode = source.Mode;
        maxColumn = 0;
        minColumn = int.MaxValue;
        maxRow = 0;
        minRow = int.MaxValue;
    }
}
