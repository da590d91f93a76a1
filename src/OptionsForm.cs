using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

internal sealed partial class OptionsForm : FormBase {
    /// <summary>
    /// Tracks whether any option was edited in this dialog.
    /// </summary>
    private bool changed;

    private System.ComponentModel.IContainer? components;
    internal Button OkButton;
    internal Button CancelButton;
    internal FolderBrowserDialog FolderDialog;
    internal TextBox defaultFolderBox;
    internal TextBox defaultPathBox;
    internal Label FolderLabel;
    internal Label PathLabel;
    internal OpenFileDialog FileDialog;
    internal TabControl OptionsTabs;
    internal TabPage GeneralTab;
    internal TabPage SearchTab;
    internal CheckBox IgnoreCaseCheck;
    internal CheckBox RecurseFoldersCheck;
    internal CheckBox ShowHiddenCheck;
    internal CheckBox RecurseSubfoldersCheck;
    internal CheckBox FollowLinksCheck;
    internal TabPage AdvancedTab;
    internal TextBox ThreadCountBox;
    internal Label ThreadCountLabel;
    internal TextBox TimeoutBox;
    internal Label TimeoutLabel;
    internal CheckBox ShowSizesCheck;
    internal CheckBox ShowDatesCheck;
    internal Panel ColorPanel;
    internal Label ColorLabel;
    internal Label HighlightLabel;
    internal Panel HighlightPanel;
    internal CheckBox HighlightCheck;
    internal ColorDialog ColorDialog;
    internal TextBox fontNameBox;
    internal Label FontLabel;
    internal Label FontSizeLabel;
    internal CheckBox ShowGridCheck;
    internal CheckBox ShowIconsCheck;
    internal TextBox ExtraBox;
    internal Label ExtraLabel;
    internal CheckBox ConfirmDeleteCheck;
    internal GroupBox ExcludeGroup;
    internal Button AddExcludeButton;
    internal Button RemoveExcludeButton;
    internal TextBox ExcludeBox;
    internal Label ExcludeBoxLabel;
    internal Button BrowseExcludeButton;
    private Button extraButton;
    private TextBox extraPathBox;
    internal Panel PreviewPanel;
    internal Label PreviewLabel;
    private Button previewButton;
    private ToolTip toolTip;
    internal CheckBox AutoSaveCheck;
    private GroupBox displayGroup;
    private CheckBox combinedCheck;
    internal CheckBox SubfolderCheck;
    internal CheckBox RememberSizeCheck;
    private TabPage displayTab;
    internal CheckBox ShowStatusCheck;
    internal CheckBox ShowToolbarCheck;
    internal CheckBox SortFoldersCheck;
    internal CheckBox WrapLinesCheck;
    internal CheckBox ShowPreviewCheck;
    private TableLayoutPanel mainLayout;
    private Panel buttonPanel;
    private TableLayoutPanel generalLayout;
    private TableLayoutPanel searchLayout;
    internal CheckBox StartMaximizedCheck;

    /// <summary>
    /// Copies the current session settings into the controls; nothing is written back from here.
    /// </summary>
    internal OptionsForm() {
        InitializeComponent();

        defaultPathBox.Text = AppState.session.Folders.DefaultPath;
        defaultFolderBox.Text = AppState.session.Folders.DefaultFolder;
        ExcludeBox.Text = AppState.session.Folders.ExcludePatterns;

        ShowHiddenCheck.Checked = AppState.session.Browse.ShowHidden;
        FollowLinksCheck.Checked = AppState.session.Browse.FollowLinks;
        // The SearchOption values are shown as checkboxes: checked means AllDirectories, any other
        // value shows as unchecked.
        RecurseSubfoldersCheck.Checked = AppState.session.Browse.SubfolderOption == SearchOption.AllDirectories;
        RecurseFoldersCheck.Checked = AppState.session.Browse.FolderOption == SearchOption.AllDirectories;
        IgnoreCaseCheck.Checked = AppState.session.Browse.IgnoreCase;
        SubfolderCheck.Checked = AppState.session.Browse.ShowTooltips;

        // These checkboxes are filled from the Search settings group, not the Browse group used
        // above, though their captions differ.
        ShowPreviewCheck.Checked = AppState.session.Search.FollowLinks;
        WrapLinesCheck.Checked = AppState.session.Search.SubfolderOption == SearchOption.AllDirectories;
        SortFoldersCheck.Checked = AppState.session.Search.FolderOption == SearchOption.AllDirectories;
        ShowToolbarCheck.Checked = AppState.session.Search.IgnoreCase;
        ShowStatusCheck.Checked = AppState.session.Search.ShowTooltips;

        ThreadCountBox.Text = AppState.session.General.ThreadCount;
        TimeoutBox.Text = AppState.session.General.Timeout.ToString();
        ShowSizesCheck.Checked = AppState.session.General.ShowSizes;
        ShowDatesCheck.Checked = AppState.session.General.ShowDates;
        ShowGridCheck.Checked = AppState.session.General.ShowGrid;
        ShowIconsCheck.Checked = AppState.session.General.ShowIcons;
        fontNameBox.Text = AppState.session.General.FontName;
        extraPathBox.Text = AppState.session.General.ExtraPath;
        ExtraBox.Text = AppState.session.General.ExtraText;
        HighlightCheck.Checked = AppState.session.General.Highlight;
        ConfirmDeleteCheck.Checked = AppState.session.Folders.ConfirmDelete;

        ColorPanel.BackColor = AppState.session.General.PanelColor;
        HighlightPanel.BackColor = AppState.session.General.HighlightColor;
        PreviewPanel.BackColor = AppState.session.General.PreviewColor;

        AutoSaveCheck.Checked = AppState.session.General.AutoSave;

        // Three-state summary of two layout flags: both on is Checked, exactly one is
        // Indeterminate, neither is Unchecked.
        if(AppState.session.General.ListLayout.Enabled && AppState.session.Viewer.ResultLayout.Enabled) {
            combinedCheck.CheckState = CheckState.Checked;
        } else if(AppState.session.General.ListLayout.Enabled || AppState.session.Viewer.ResultLayout.Enabled) {
            combinedCheck.CheckState = CheckState.Indeterminate;
        } else {
            combinedCheck.CheckState = CheckState.Unchecked;
        }

        RememberSizeCheck.Checked = AppState.session.General.RememberSize;
        StartMaximizedCheck.Checked = AppState.session.General.StartMaximized;

        // Runs the handlers once with null arguments so button states and the preview match the
        // loaded values before the form shows.
        RefreshExcludeButtons(null, null);
        RefreshPreview(null, null);
    }

    protected override void Dispose(bool disposing) {
        // base.Dispose runs in finally so the form is disposed even if disposing its components
        // throws.
        try {
            if(disposing && components != null) {
                components.Dispose();
            }
        } finally {
            base.Dispose(disposing);
        }
    }
}
