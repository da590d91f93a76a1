/// <summary>
/// Filters level files with ranges on counts and on best-time totals, regular expressions on names
/// and texts, and per-kind apple ranges, together with the date range, size range and compare mode.
/// Matches joins all the criteria with &amp;&amp;, so evaluation stops at the first criterion that
/// fails and the later ones are not computed. The defaults leave everything open: counts run from 0
/// to 10000, totals from 0 to double.MaxValue, and the empty patterns match any string.
/// </summary>
internal sealed class SearchCriteria : FilterRanges
{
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
    /// Holds one range for each listed MatchKind, five in all. Matches checks only the kinds
    /// present here, so a kind removed from the dictionary is not filtered.
    /// </summary>
    internal System.Collections.Generic.Dictionary<MatchKind, Range<int>> AppleRangesByKind = new System.Collections.Generic.Dictionary<MatchKind, Range<int>>(){{ MatchKind.Exact, new global::Range<int>(0, 10000) }, { MatchKind.StartsWith, new global::Range<int>(0, 10000) }, { MatchKind.EndsWith, new global::Range<int>(0, 10000) }, { MatchKind.Contains, new global::Range<int>(0, 10000) }, { MatchKind.Pattern, new global::Range<int>(0, 10000) }};

    internal System.Text.RegularExpressions.Regex FileNamePattern = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex LevelNamePattern = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex GraphicsPattern = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex GroundPattern = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex SkyPattern = new System.Text.RegularExpressions.Regex(string.Empty);

    internal System.Text.RegularExpressions.Regex BestTimeNamesPattern = new System.Text.RegularExpressions.Regex(string.Empty);

    /// <summary>
    /// Every finite value is at or below the upper bound double.MaxValue. Infinity is above it.
    /// </summary>
    internal Range<double> SingleTotalRange = new Range<double>(0, double.MaxValue);

    internal Range<double> MultiTotalRange = new Range<double>(0, double.MaxValue);

    public SearchCriteria()
    {
    }

    /// <summary>
    /// Whether a level file meets every criterion. Metric01 to Metric11 are the counts the level
    /// information lists; AppleRangesByKind counts the apples of each kind.
    /// </summary>
    internal bool Matches(string file, Entry level, bool hasReplays)
    {
        // Length throws FileNotFoundException when the file no longer exists.
        var info = new System.IO.FileInfo(file);
        // Example: single names A and B with Count 2, and a multi Count of 1 with names C and D,
        // give "A\nB\nC\nD". With the default options, ^ and $ match at the ends of this whole
        // string unless the pattern turns on multiline mode.
        var names = string.Join("\n", level.BestTimes.Single.First.Take(level.BestTimes.Single.Count)
            .Concat(level.BestTimes.Multi.First.Take(level.BestTimes.Multi.Count)).Concat(level.BestTimes.Multi.Second.Take(level.BestTimes.Multi.Count)));
        // CompareMode Any ignores replays. Match needs hasReplays to be true, and any other mode
        // needs it to be false.
        return (CompareMode == CompareMode.Any || hasReplays == (CompareMode == CompareMode.Match))
            && DateRange.Contains(info.LastWriteTime) && SizeRange.Contains(info.Length)
            && FileNamePattern.IsMatch(info.Name) && LevelNamePattern.IsMatch(level.Name) && GraphicsPattern.IsMatch(level.Graphics)
            && GroundPattern.IsMatch(level.Ground) && SkyPattern.IsMatch(level.Sky) && BestTimeNamesPattern.IsMatch(names)
            && SingleTotalRange.Contains(level.BestTimes.SingleTotal()) && MultiTotalRange.Contains(level.BestTimes.MultiTotal())
            && Metric01.Contains(level.PolygonCount()) && Metric02.Contains(level.VertexCount()) && Metric03.Contains(level.GrassCount())
            && Metric04.Contains(level.GrassVertexCount()) && Metric05.Contains(level.GroundCount()) && Metric06.Contains(level.GroundVertexCount())
            && Metric07.Contains(level.Pictures.Count) && Metric08.Contains(level.ObjectCount()) && Metric09.Contains(level.KillerCount())
            && Metric10.Contains(level.FlowerCount()) && Metric11.Contains(level.AppleCount())
            && AppleRangesByKind.All(kind => kind.Value.Contains(level.Objects.Count(item => item.Kind == LayerMode.Apple && item.Mode == kind.Key)));
    }
}
