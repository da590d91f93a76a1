using System;
using System.Collections.Generic;

internal static class AppState
{
    private static List<string> names;
    internal static AppSettings session = null;
    internal static readonly List<Entry> entries = new List<Entry>();
    /// <summary>
    /// Releases dated after this are announced by UpdateChecker.
    /// </summary>
    internal static DateTime cutoffDate = new DateTime(2024, 2, 25);

    /// <summary>
    /// The level files of the levels folder. Globs are case-sensitive on Linux, so the level file
    /// pattern's extension is compared ignoring case instead.
    /// </summary>
    internal static IEnumerable<string> LevelFiles() => System.IO.Directory.EnumerateFiles(session.Folders.DefaultPath)
        .Where(file => Formatter.SameName(System.IO.Path.GetExtension(file), System.IO.Path.GetExtension(Strings.Get(1873284976))));
}
