internal sealed partial class AboutForm : FormBase
{
    private System.ComponentModel.IContainer components;

    internal System.Windows.Forms.Button closeButton;

    internal System.Windows.Forms.Button copyButton;

    internal System.Windows.Forms.Label titleLabel;

    internal System.Windows.Forms.Label versionLabel;

    internal System.Windows.Forms.Label dateLabel;

    internal System.Windows.Forms.LinkLabel websiteLink;

    internal System.Windows.Forms.Button helpButton;

    private System.Windows.Forms.LinkLabel sourceLink;

    private System.Windows.Forms.ToolTip toolTip;

    private System.Windows.Forms.LinkLabel creditsLink;

    internal System.Windows.Forms.Button okButton;

    public AboutForm()
    {
        // InitializeComponent runs before the label and link setup below.
        InitializeComponent();
        // The date text is a string from Strings followed by AppState.cutoffDate formatted with a
        // pattern from Strings, so changing either string changes how the date reads.
        dateLabel.Text = Strings.Get(1873283727) + AppState.cutoffDate.ToString(Strings.Get(1873283743));
        // Each link is a start and a length over the label text: this one covers characters 0 to 6
        // and the next covers characters 9 to 17. The Name tells the two links apart.
        creditsLink.Links.Add(new System.Windows.Forms.LinkLabel.Link(0, 7) { Name = Strings.Get(1873283705) });
        creditsLink.Links.Add(new System.Windows.Forms.LinkLabel.Link(9, 9) { Name = Strings.Get(1873283754) });
    }

    protected override void Dispose(bool disposing)
    {
        // The finally makes base.Dispose run even when disposing the components throws.
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
}
