internal sealed partial class ReleaseNote
{
    private string text;

    private System.Collections.Generic.List<jw> changes;

    public ReleaseNote()
    {
    }

    public string Link
    {
        get
        {
            return Strings.pv(1873320213);
        }
    }

    public System.DateTime Date
    {
        get
        {
            // A null provider means the current culture. A dsw not in the pattern throws
            // FormatException.
            return System.DateTime.ParseExact(this.dsw, Strings.pv(1873320270), null);
        }
    }
}
