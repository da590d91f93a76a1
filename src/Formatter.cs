using System;

internal static class Formatter
{
    /// <summary>
    /// File names compare ignoring case, as on the game's file system.
    /// </summary>
    internal static bool SameName(string first, string second) => string.Equals(first, second, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Minutes, then seconds with the given number of decimals (at least 1), e.g. 83.456 with 2
    /// gives 1:23.46. Integer arithmetic keeps the text free of the culture's decimal sign.
    /// </summary>
    internal static string FormatTime(double seconds, int decimals)
    {
        long scale = (long)Math.Pow(10, decimals);
        long units = (long)Math.Round(seconds * scale);
        long whole = units / scale;
        return whole / 60 + ":" + (whole % 60).ToString("00") + "." + (units % scale).ToString("D" + decimals);
    }
}
