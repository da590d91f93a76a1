internal sealed partial class ListDialog : FormBase
{
    private System.ComponentModel.IContainer components;

    internal System.Windows.Forms.Label descriptionLabel;

    internal System.Windows.Forms.ListBox itemsListBox;

    internal System.Windows.Forms.Button closeButton;

    internal ListDialog(System.Collections.Generic.IEnumerable<string> items)
    {
        // InitializeComponent runs before items are added to itemsListBox.
        InitializeComponent();
        // Items are added one at a time, in the order the sequence yields them, and the sequence
        // is read once.
        foreach (string item in items)
        {
            itemsListBox.Items.Add(item);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The finally makes base.Dispose run even if disposing the components throws.
        try
        {
            // Only a Dispose call with disposing true reaches the components.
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
