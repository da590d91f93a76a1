internal sealed partial class AboutForm
{
    private void InitializeComponent()
    {
        dateLabel = new Label();
        creditsLink = new LinkLabel();
        okButton = new Button();
        SuspendLayout();
        dateLabel.AutoSize = true;
        dateLabel.Location = new Point(12, 12);
        creditsLink.AutoSize = true;
        creditsLink.Location = new Point(12, 40);
        creditsLink.Text = "Website, More info";
        creditsLink.LinkClicked += (sender, e) => OpenLink(e.Link.Name);
        okButton.Location = new Point(197, 72);
        okButton.Size = new Size(75, 23);
        okButton.Text = "OK";
        okButton.Click += (sender, e) => Close();
        AcceptButton = okButton;
        CancelButton = okButton;
        ClientSize = new Size(284, 107);
        Text = "About";
        Controls.AddRange(new Control[] { dateLabel, creditsLink, okButton });
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
        PerformLayout();
    }
}
