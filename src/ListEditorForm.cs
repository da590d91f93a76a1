internal sealed partial class ListEditorForm : FormBase {
    private readonly IList<DuplicateItem> items;
    private readonly DuplicateFileForm owner;

    private System.ComponentModel.IContainer? components;
    internal Label PromptLabel;
    internal TextBox findBox;
    internal Button OkButton;
    internal Label NameLabel;
    internal TextBox replacementBox;
    internal Label HintLabel;
    internal Label CountLabel;

    /// <summary>
    /// Keeps references to the caller's list and form rather than copies, so edits made through
    /// this dialog reach the caller's data.
    /// </summary>
    internal ListEditorForm(IList<DuplicateItem> list, DuplicateFileForm form) {
        InitializeComponent();

        items = list;
        owner = form;
        CountLabel.Text = items.Count.ToString();
    }

    /// <summary>
    /// Replaces the text of findBox with that of replacementBox in the file name of each row; each row
    /// follows its file, and the manager lists its rows again. A failed rename is reported, and
    /// the files renamed before it stay renamed.
    /// </summary>
    private void OkButtonClick(object sender, EventArgs e) {
        try {
            foreach(DuplicateItem item in items) {
                string name = item.Name.Replace(findBox.Text, replacementBox.Text);
                if(name != item.Name) {
                    item.MoveTo(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(item.Path), name));
                }
            }
        } catch(Exception ex) when(ex is System.IO.IOException || ex is ArgumentException) {
            ListViewSetup.ShowMessage(ex.Message, Strings.Get(1873283907), MessageBoxIcon.Error);
        }
        owner.RefreshRows();
        Close();
    }

    protected override void Dispose(bool disposing) {
        try {
            if(disposing && components != null) {
                components.Dispose();
            }
        } finally {
            base.Dispose(disposing);
        }
    }
}
