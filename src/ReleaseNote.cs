internal sealed partial class ReleaseNote
{
    private string text;

    private System.Collections.Generic.List<ReleaseChange> changes;

    public ReleaseNote()
    {
    }

    /// <summary>
    /// The release date as published, in the pattern Date reads.
    /// </summary>
    public string dsw { get; set; }

    public string Text { get => text; set => text = value; }

    public System.Collections.Generic.List<ReleaseChange> Changes { get => changes; set => changes = value; }

    public string Link
    {
        get
        {
            return Strings.Get(1873320213);
        }
    }

    public System.DateTime Date
    {
        get
        {
            // A null provider means the current culture. A dsw not in the pattern throws
            // FormatException.
            return System.DateTime.ParseExact(this.dsw, Strings.Get(1873320270), null);
        }
    }
}

/// <summary>
/// One change listed in a release note.
/// </summary>
internal sealed class ReleaseChange
{
    public string Text { get; set; }
}
