using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// A row of the replay manager: a replay read from its file. The public properties are the
/// list's columns.
/// </summary>
internal sealed class DuplicateItem
{
    internal readonly HashGroup<FileInfoItem> Group;

    private readonly System.IO.FileInfo file;

    internal DuplicateItem(string path)
    {
        Group = HashGroup<FileInfoItem>.Create(path, FileInfoItem.FromFile(path));
        file = new System.IO.FileInfo(path);
    }

    public string Name => file.Name;

    public string Level => Group.GetValue().FileName;

    public string Time => Formatter.FormatTime(Group.GetValue().MaxDuration, 3);

    public long Size => file.Length;

    public DateTime Date => file.LastWriteTime;

    internal string Path => file.FullName;

    /// <summary>
    /// Moves the file, and the row reads it again from there.
    /// </summary>
    internal void MoveTo(string path)
    {
        file.MoveTo(path);
        Group.SetAddress(new SelectionOptions(path));
        Group.SetValue(FileInfoItem.FromFile(path));
    }
}
internal sealed class SearchHit
{
    internal string FilePath;

    internal string GetFile() => FilePath;
}
internal sealed class FileItem { }
internal sealed class FolderItem { }
/// <summary>
/// The rows a scan has found so far, kept apart from the list until the scan ends.
/// </summary>
internal sealed class DuplicateStore<T> : List<T>
{
    public DuplicateStore(IMessageSink owner) { }
}
internal sealed class ScanCriteria : FilterRanges
{
    internal CompareMode InternalLevelMode, TwoPlayerMode, OldFormatMode, MismatchMode, LevelExistsMode;
    internal Regex Pattern;
    internal Range<double> TimeRange;
    internal RangeSet PrimaryRanges, SecondaryRanges;

    /// <summary>
    /// Every mode back to Any and every filter to its default, so each replay passes.
    /// </summary>
    internal void Reset()
    {
        FilterRanges defaults = new FilterRanges();
        CompareMode = InternalLevelMode = TwoPlayerMode = OldFormatMode = MismatchMode = LevelExistsMode = CompareMode.Any;
        DateRange = defaults.DateRange;
        SizeRange = defaults.SizeRange;
        TimeRange = new Range<double>(0d, double.MaxValue);
        Pattern = new Regex(string.Empty);
    }

    /// <summary>
    /// Each mode tests one flag of the replay (Match keeps those that have it, None those that
    /// lack it); the regex tests the level's file name, the ranges the file size and date and the
    /// replay's time.
    /// </summary>
    internal bool Accepts(DuplicateItem item)
    {
        FileInfoItem replay = item.Group.GetValue();
        return Holds(InternalLevelMode, replay.IsSpecial) && Holds(CompareMode, replay.HasRange) && Holds(TwoPlayerMode, replay.HasSecondaryBlock)
            && Holds(OldFormatMode, replay.IsLegacyFormat) && Holds(MismatchMode, replay.IsMismatch) && Holds(LevelExistsMode, replay.Exists())
            && Pattern.IsMatch(replay.FileName) && SizeRange.Contains(item.Size) && DateRange.Contains(item.Date) && TimeRange.Contains(replay.MaxDuration);
    }

    private static bool Holds(CompareMode mode, bool flag) => mode == CompareMode.Any || flag == (mode == CompareMode.Match);

    internal sealed class RangeSet
    {
        internal Range<int> Range1, Range2, Range3, Range4, Range5, Range6;
    }
}
internal sealed class Range<T>
{
    public T Max;
    public T Min;
    public Range(T min, T max)
    {
        Max = max;
        Min = min;
    }

    internal bool Contains(T value) => Comparer<T>.Default.Compare(Min, value) <= 0 && Comparer<T>.Default.Compare(value, Max) <= 0;

    internal static Range<int> FromBoxes(ParserBase<double> min, ParserBase<double> max) => new Range<int>((int)min.GetValue(), (int)max.GetValue());
}
internal static class PatternHolder
{
    /// <summary>
    /// Two times in seconds, either plain or as minutes:seconds; an empty minimum is 0 and an empty
    /// maximum has no bound. Other text throws FormatException.
    /// </summary>
    internal static Range<double> ParseRange(string min, string max) => new Range<double>(ParseTime(min, 0d), ParseTime(max, double.MaxValue));

    private static double ParseTime(string text, double empty) => text.Trim().Length == 0 ? empty
        : text.Split(':').Aggregate(0d, (total, part) => total * 60 + double.Parse(part, System.Globalization.CultureInfo.InvariantCulture));

    /// <summary>
    /// Keeps the paths whose file name matches one of the ';'-separated wildcards, ignoring case
    /// (globs are case-sensitive on Linux); no wildcard keeps every path.
    /// </summary>
    internal static IEnumerable<string> Filter(IEnumerable<string> paths, string patterns)
    {
        Regex[] wildcards = patterns.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(pattern => new Regex("^" + Regex.Escape(pattern.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase)).ToArray();
        return paths.Where(path => wildcards.Length == 0 || wildcards.Any(wildcard => wildcard.IsMatch(System.IO.Path.GetFileName(path))));
    }
}
internal static class Guard
{
    /// <summary>
    /// The levels folder and the replays folder both exist.
    /// </summary>
    internal static bool CanScan() => System.IO.Directory.Exists(AppState.session.Folders.DefaultPath) && System.IO.Directory.Exists(AppState.session.Folders.DefaultFolder);
}
internal enum CompareMode { Any, Match, None }
internal enum MatchKind { Exact, StartsWith, EndsWith, Contains, Pattern }
internal sealed partial class SearchForm
{
    /// <summary>
    /// Applies the settings again: the cell tool tips follow ShowTooltips.
    /// </summary>
    public void Notify(string message = null) => TypedResults.CellToolTipGetter = AppState.session.Search.ShowTooltips ? GetCellToolTip : null;
}
internal sealed partial class DuplicateFileForm
{
    /// <summary>
    /// Applies the settings again: the cell tool tips follow ShowToolTips.
    /// </summary>
    public void Notify(string message)
    {
        TypedResults.CellToolTipGetter = AppState.session.Settings.ShowToolTips ? GetCellToolTip : null;
    }
}
