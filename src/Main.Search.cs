using System;

internal partial class FilterRanges
{
    internal CompareMode CompareMode = CompareMode.Any;

    /// <summary>
    /// The default date range spans every possible date, so no file is excluded by date.
    /// </summary>
    internal Range<DateTime> DateRange = new Range<DateTime>(DateTime.MinValue, DateTime.MaxValue);

    internal Range<int> SizeRange = new Range<int>(0, 10000000);

    internal static CompareMode ModeFrom(FilterControl control) => throw new NotImplementedException();
}
