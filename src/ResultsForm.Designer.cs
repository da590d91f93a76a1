internal sealed partial class ResultsForm
{
    private void InitializeComponent()
    {
        SummaryBox = new TextBox();
        FirstLabel = new Label();
        SecondLabel = new Label();
        CloseButton = new Button();
        firstTimesBox = new TextBox();
        secondTimesBox = new TextBox();
        SuspendLayout();
        SummaryBox.Location = new Point(12, 12);
        SummaryBox.Multiline = true;
        SummaryBox.ReadOnly = true;
        SummaryBox.Size = new Size(520, 120);
        FirstLabel.AutoSize = true;
        FirstLabel.Location = new Point(12, 140);
        firstTimesBox.Location = new Point(12, 160);
        firstTimesBox.Multiline = true;
        firstTimesBox.ReadOnly = true;
        firstTimesBox.ScrollBars = ScrollBars.Vertical;
        firstTimesBox.Size = new Size(255, 250);
        SecondLabel.AutoSize = true;
        SecondLabel.Location = new Point(277, 140);
        secondTimesBox.Location = new Point(277, 160);
        secondTimesBox.Multiline = true;
        secondTimesBox.ReadOnly = true;
        secondTimesBox.ScrollBars = ScrollBars.Vertical;
        secondTimesBox.Size = new Size(255, 250);
        CloseButton.Location = new Point(457, 420);
        CloseButton.Size = new Size(75, 23);
        CloseButton.Click += (sender, e) => Close();
        CancelButton = CloseButton;
        ClientSize = new Size(544, 455);
        Controls.AddRange(new Control[] { SummaryBox, FirstLabel, firstTimesBox, SecondLabel, secondTimesBox, CloseButton });
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
        PerformLayout();
    }
}
