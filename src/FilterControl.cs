internal sealed partial class FilterControl : System.Windows.Forms.UserControl
{
    private System.ComponentModel.IContainer components;

    internal System.Windows.Forms.RadioButton yesOption;

    internal System.Windows.Forms.RadioButton noOption;

    internal System.Windows.Forms.RadioButton anyOption;

    private System.Windows.Forms.FlowLayoutPanel optionsPanel;

    public FilterControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The index of the checked option; 2 when neither of the first two is checked.
    /// </summary>
    internal int State => yesOption.Checked ? 0 : noOption.Checked ? 1 : 2;

    /// <summary>
    /// The three options in a row; the last, "either", is checked at first.
    /// </summary>
    private void InitializeComponent()
    {
        optionsPanel = new System.Windows.Forms.FlowLayoutPanel { Dock = System.Windows.Forms.DockStyle.Fill };
        yesOption = new System.Windows.Forms.RadioButton { AutoSize = true, Text = "Yes" };
        noOption = new System.Windows.Forms.RadioButton { AutoSize = true, Text = "No" };
        anyOption = new System.Windows.Forms.RadioButton { AutoSize = true, Text = "Any", Checked = true };
        optionsPanel.Controls.AddRange(new System.Windows.Forms.Control[] { yesOption, noOption, anyOption });
        Controls.Add(optionsPanel);
        Size = new System.Drawing.Size(240, 28);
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
