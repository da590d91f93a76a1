using System.Windows.Forms;

internal sealed partial class PalettePicker
{
    private void InitializeComponent()
    {
        FileList = new ListBox { Dock = DockStyle.Left };
        InfoLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        PartList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        PartCountLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        ApplyButton = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
        FileList.SelectedIndexChanged += ShowParts;
        PartList.ItemCheck += PickPart;
        ClientSize = new System.Drawing.Size(360, 240);
        Text = "Pick players";
        Controls.Add(PartList);
        Controls.Add(PartCountLabel);
        Controls.Add(FileList);
        Controls.Add(InfoLabel);
        Controls.Add(ApplyButton);
    }
}
