internal sealed partial class ListDialog
{
    private void InitializeComponent()
    {
        itemsListBox = new ListBox();
        closeButton = new Button();
        SuspendLayout();
        itemsListBox.Location = new Point(12, 12);
        itemsListBox.Size = new Size(360, 238);
        itemsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        closeButton.Location = new Point(297, 256);
        closeButton.Size = new Size(75, 23);
        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.Text = "Close";
        closeButton.Click += (sender, e) => Close();
        CancelButton = closeButton;
        ClientSize = new Size(384, 291);
        Controls.AddRange(new Control[] { itemsListBox, closeButton });
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
    }
}
