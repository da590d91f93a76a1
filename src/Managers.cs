using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal sealed class DuplicateItem
{
    internal HashGroup<FileInfoItem> Group;
}
internal sealed class SearchHit
{
    internal string FilePath;

    internal string GetFile() => FilePath;
}
internal sealed class FileItem { }
internal sealed class FolderItem { }
internal sealed class DuplicateStore<T>
{
    public DuplicateStore(IMessageSink owner) { }
}
internal sealed class ScanCriteria : FilterRanges
{
    internal CompareMode NameMatch, FolderMatch, ExtensionMatch, HashMode, SizeMode;
    internal Regex Pattern;
    internal Range<double> ValueRange;
    internal RangeSet PrimaryRanges, SecondaryRanges;

    internal void Reset() => throw new NotImplementedException();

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

    internal static Range<int> FromBoxes(ParserBase<double> min, ParserBase<double> max) => new Range<int>((int)min.GetValue(), (int)max.GetValue());
}
internal static class PatternHolder
{
    internal static Range<double> ParseRange(string min, string max) => throw new NotImplementedException();

    internal static IEnumerable<string> Filter(IEnumerable<string> paths, string patterns) => throw new NotImplementedException();
}
internal static class Guard
{
    internal static bool CanScan() => throw new NotImplementedException();
}
internal enum CompareMode { Any, Match, None }
internal enum MatchKind { Exact, StartsWith, EndsWith, Contains, Pattern }
internal sealed partial class SearchForm
{
    public void Notify(string message = null) => throw new NotImplementedException();
}
internal sealed partial class DuplicateFileForm
{
    public void Notify(string message) => throw new NotImplementedException();
}
