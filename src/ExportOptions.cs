/// <summary>
/// Six independent export switches, all false until a caller sets them.
/// </summary>
internal sealed class ExportOptions
{
    public bool IncludeHeader;

    public bool IncludeFooter;

    public bool IncludeMetadata;

    public bool IncludeSummary;

    public bool IncludeCharts;

    public bool IncludeRawData;

    public ExportOptions()
    {
    }
}
