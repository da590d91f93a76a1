internal sealed class SearchCriteria : FilterRanges
{
    /// <summary>
    /// Every metric range starts at 0 to 10000. Changing the default here affects only that one
    /// metric.
    /// </summary>
    internal Range<int> Metric01 = new Range<int>(0, 10000);

    internal Range<int> Metric02 = new Range<int>(0, 10000);

    internal Range<int> Metric03 = new Range<int>(0, 10000);

    internal Range<int> Metric04 = new Range<int>(0, 10000);

    internal Range<int> Metric05 = new Range<int>(0, 10000);

    internal Range<int> Metric06 = new Range<int>(0, 10000);

    internal Range<int> Metric07 = new Range<int>(0, 10000);

    internal Range<int> Metric08 = new Range<int>(0, 10000);

    internal Range<int> Metric09 = new Range<int>(0, 10000);

    internal Range<int> Metric10 = new Range<int>(0, 10000);

    internal Range<int> Metric11 = new Range<int>(0, 10000);

    /// <summary>
    /// Holds entries for MatchKind 0 to 4 only. Indexing any other kind throws
    /// KeyNotFoundException, so use TryGetValue for unknown kinds.
    /// </summary>
    internal System.Collections.Generic.Dictionary<MatchKind, Range<int>> MetricsByMode = new System.Collections.Generic.Dictionary<MatchKind, Range<int>>(){{ (MatchKind)0, new global::Range<int>(0, 10000) }, { (MatchKind)1, new global::Range<int>(0, 10000) }, { (MatchKind)2, new global::Range<int>(0, 10000) }, { (MatchKind)3, new global::Range<int>(0, 10000) }, { (MatchKind)4, new global::Range<int>(0, 10000) }};

    internal System.Text.RegularExpressions.Regex Pattern01 = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex Pattern02 = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex Pattern03 = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex Pattern04 = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex Pattern05 = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex Pattern06 = new System.Text.RegularExpressions.Regex(string.Empty);

    /// <summary>
    /// 1.7976931348623157E+308 is double.MaxValue, so every finite value is at or below the upper
    /// bound. Infinity is above it.
    /// </summary>
    internal Range<double> DurationRange = new Range<double>(0, 1.7976931348623157E+308);

    internal Range<double> ValueRange = new Range<double>(0, 1.7976931348623157E+308);

    public SearchCriteria()
    {
    }
}
