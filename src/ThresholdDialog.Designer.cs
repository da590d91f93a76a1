using System.Windows.Forms;

internal sealed partial class ThresholdDialog
{
    private void InitializeComponent()
    {
        okButton = new Button();
        cancelButton = new Button();
        SuspendLayout();
        okButton.Location = new Point(116, 12);
        okButton.Size = new Size(75, 23);
        okButton.Text = "OK";
        okButton.DialogResult = DialogResult.OK;
        cancelButton.Location = new Point(197, 12);
        cancelButton.Size = new Size(75, 23);
        cancelButton.Text = "Cancel";
        cancelButton.DialogResult = DialogResult.Cancel;
        AcceptButton = okButton;
        CancelButton = cancelButton;
        ClientSize = new Size(284, 47);
        Controls.AddRange(new Control[] { okButton, cancelButton });
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
    }
}
