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
}
