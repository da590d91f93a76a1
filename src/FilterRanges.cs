using System;

internal partial class FilterRanges
{
    internal CompareMode CompareMode = CompareMode.Any;

    /// <summary>
    /// The default date range spans every possible date, so no file is excluded by date.
    /// </summary>
    internal Range<DateTime> DateRange = new Range<DateTime>(DateTime.MinValue, DateTime.MaxValue);

    internal Range<long> SizeRange = new Range<long>(0, 10000000);

    /// <summary>
    /// The tri-state's options in order: must hold, must not hold, either.
    /// </summary>
    internal static CompareMode ModeFrom(FilterControl control) => new[] { CompareMode.Match, CompareMode.None, CompareMode.Any }[control.State];
}
