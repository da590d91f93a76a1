internal sealed partial class ListEditorForm : FormBase {
    private readonly IList<DuplicateItem> items;
    private readonly DuplicateFileForm owner;

    private System.ComponentModel.IContainer? components;
    internal Label PromptLabel;
    internal TextBox valueBox;
    internal Button OkButton;
    internal Label NameLabel;
    internal TextBox nameBox;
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
