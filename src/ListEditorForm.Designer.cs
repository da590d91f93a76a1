internal sealed partial class ListEditorForm
{
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        HintLabel = new Label { Text = "Rename the selected replays:", AutoSize = true };
        CountLabel = new Label { AutoSize = true };
        PromptLabel = new Label { Text = "Replace", AutoSize = true };
        findBox = new TextBox { Width = 160 };
        NameLabel = new Label { Text = "With", AutoSize = true };
        replacementBox = new TextBox { Width = 160 };
        OkButton = new Button { Text = "Rename", AutoSize = true };
        TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
        layout.Controls.AddRange(new Control[] { HintLabel, CountLabel, PromptLabel, findBox, NameLabel, replacementBox, OkButton });
        OkButton.Click += OkButtonClick;
        AcceptButton = OkButton;
        ClientSize = new Size(300, 130);
        Text = "Rename";
        Controls.Add(layout);
    }
}
