internal sealed partial class UpdateForm
{
    private void InitializeComponent()
    {
        dateLabel = new Label();
        releaseLink = new LinkLabel();
        changesBox = new TextBox();
        closeButton = new Button();
        SuspendLayout();
        dateLabel.AutoSize = true;
        dateLabel.Location = new Point(12, 12);
        releaseLink.AutoSize = true;
        releaseLink.Location = new Point(12, 36);
        changesBox.Location = new Point(12, 60);
        changesBox.Multiline = true;
        changesBox.ReadOnly = true;
        changesBox.ScrollBars = ScrollBars.Vertical;
        changesBox.Size = new Size(360, 190);
        closeButton.Location = new Point(297, 256);
        closeButton.Size = new Size(75, 23);
        closeButton.Text = "Close";
        closeButton.Click += (sender, e) => Close();
        AcceptButton = closeButton;
        CancelButton = closeButton;
        ClientSize = new Size(384, 291);
        Text = "Update";
        Controls.AddRange(new Control[] { dateLabel, releaseLink, changesBox, closeButton });
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
        PerformLayout();
    }
}
