using System.Windows.Forms;

internal sealed partial class PalettePicker
{
    private void bne()
    {
        FileList = new ListBox { Dock = DockStyle.Fill };
        InfoLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        Controls.Add(FileList);
        Controls.Add(InfoLabel);
    }
}
