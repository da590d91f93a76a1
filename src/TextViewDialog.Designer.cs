using System.Windows.Forms;

internal sealed partial class TextViewDialog
{
    private void InitializeComponent()
    {
        textBox = new TextBox();
        SuspendLayout();
        textBox.Dock = DockStyle.Fill;
        textBox.Multiline = true;
        textBox.ReadOnly = true;
        textBox.ScrollBars = ScrollBars.Both;
        ClientSize = new Size(480, 360);
        Controls.Add(textBox);
        StartPosition = FormStartPosition.CenterParent;
        ResumeLayout(false);
        PerformLayout();
    }
}
