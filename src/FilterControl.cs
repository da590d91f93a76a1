internal sealed partial class FilterControl : System.Windows.Forms.UserControl
{
    private System.ComponentModel.IContainer components;

    internal System.Windows.Forms.RadioButton firstOption;

    internal System.Windows.Forms.RadioButton secondOption;

    internal System.Windows.Forms.RadioButton thirdOption;

    private System.Windows.Forms.FlowLayoutPanel optionsPanel;

    public FilterControl()
    {
        dzz();
    }

    /// <summary>
    /// The container is disposed only on an explicit Dispose call, and only when it is not null.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
