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

    /// <summary>
    /// Whether a level file meets every criterion. Metric01 to Metric11 are the counts the level
    /// information lists; MetricsByMode counts the apples of each kind.
    /// </summary>
    internal bool Matches(string file, Entry level, bool hasReplays)
    {
        var info = new System.IO.FileInfo(file);
        var names = string.Join("\n", level.BestTimes.Single.First.Take(level.BestTimes.Single.Count)
            .Concat(level.BestTimes.Multi.First.Take(level.BestTimes.Multi.Count)).Concat(level.BestTimes.Multi.Second.Take(level.BestTimes.Multi.Count)));
        return (CompareMode == CompareMode.Any || hasReplays == (CompareMode == CompareMode.Match))
            && DateRange.Contains(info.LastWriteTime) && SizeRange.Contains(info.Length)
            && Pattern01.IsMatch(info.Name) && Pattern02.IsMatch(level.Name) && Pattern03.IsMatch(level.Graphics)
            && Pattern04.IsMatch(level.Ground) && Pattern05.IsMatch(level.Sky) && Pattern06.IsMatch(names)
            && DurationRange.Contains(level.BestTimes.SingleTotal()) && ValueRange.Contains(level.BestTimes.MultiTotal())
            && Metric01.Contains(level.PolygonCount()) && Metric02.Contains(level.VertexCount()) && Metric03.Contains(level.GrassCount())
            && Metric04.Contains(level.GrassVertexCount()) && Metric05.Contains(level.GroundCount()) && Metric06.Contains(level.GroundVertexCount())
            && Metric07.Contains(level.Pictures.Count) && Metric08.Contains(level.ObjectCount()) && Metric09.Contains(level.KillerCount())
            && Metric10.Contains(level.FlowerCount()) && Metric11.Contains(level.AppleCount())
            && MetricsByMode.All(kind => kind.Value.Contains(level.Objects.Count(item => item.Kind == LayerMode.Apple && item.Mode == kind.Key)));
    }
}
