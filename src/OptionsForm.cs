/*
 * Edits the saved session settings in a dialog. The constructor copies values from
 * AppState.session's Folders, Browse, Search, General and Viewer sections into the controls. The
 * colours are kept in three panels' BackColor, and the exclude patterns are kept as lines of
 * ExcludeBox. OkButtonClick writes the controls back into the same settings, notifies the Browse
 * and Search sections, and waits for the session to save. The smaller handlers pick colours,
 * fonts, folders and files and keep the Remove button and the font preview in step with the
 * controls.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Forms;

internal sealed partial class OptionsForm : FormBase {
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

    internal OptionsForm() {
        InitializeComponent();

        // The controls are paired with settings by these assignments rather than by their names,
        // and OkButtonClick uses the same pairs in reverse.
        defaultPathBox.Text = AppState.session.Folders.DefaultPath;
        defaultFolderBox.Text = AppState.session.Folders.DefaultFolder;
        ExcludeBox.Text = AppState.session.Folders.ExcludePatterns;

        ShowHiddenCheck.Checked = AppState.session.Browse.ShowHidden;
        FollowLinksCheck.Checked = AppState.session.Browse.FollowLinks;
        // A box is ticked only for AllDirectories; any other SearchOption shows unticked, and it
        // is saved back as TopDirectoryOnly.
        RecurseSubfoldersCheck.Checked = AppState.session.Browse.SubfolderOption == SearchOption.AllDirectories;
        RecurseFoldersCheck.Checked = AppState.session.Browse.FolderOption == SearchOption.AllDirectories;
        IgnoreCaseCheck.Checked = AppState.session.Browse.IgnoreCase;
        SubfolderCheck.Checked = AppState.session.Browse.ShowTooltips;

        // ShowPreviewCheck holds Search.FollowLinks, and the four boxes below it hold the other
        // Search flags, following the assignments rather than the control names.
        ShowPreviewCheck.Checked = AppState.session.Search.FollowLinks;
        WrapLinesCheck.Checked = AppState.session.Search.SubfolderOption == SearchOption.AllDirectories;
        SortFoldersCheck.Checked = AppState.session.Search.FolderOption == SearchOption.AllDirectories;
        ShowToolbarCheck.Checked = AppState.session.Search.IgnoreCase;
        ShowStatusCheck.Checked = AppState.session.Search.ShowTooltips;

        // ThreadCount goes into the box as text and is stored back unparsed, whereas Timeout is
        // turned into text here and parsed again when it is saved.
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

        // These panels are the only store of the chosen colours while the dialog is open:
        // PickColor changes them, RefreshPreview reads them, and OkButtonClick saves them.
        ColorPanel.BackColor = AppState.session.General.PanelColor;
        HighlightPanel.BackColor = AppState.session.General.HighlightColor;
        PreviewPanel.BackColor = AppState.session.General.PreviewColor;

        AutoSaveCheck.Checked = AppState.session.General.AutoSave;

        // One tri-state box stands for two flags. Both on shows Checked, exactly one on shows
        // Indeterminate, and both off shows Unchecked. For example, ListLayout on and ResultLayout
        // off gives Indeterminate.
        if(AppState.session.General.ListLayout.Enabled && AppState.session.Viewer.ResultLayout.Enabled) {
            combinedCheck.CheckState = CheckState.Checked;
        } else if(AppState.session.General.ListLayout.Enabled || AppState.session.Viewer.ResultLayout.Enabled) {
            combinedCheck.CheckState = CheckState.Indeterminate;
        } else {
            combinedCheck.CheckState = CheckState.Unchecked;
        }

        RememberSizeCheck.Checked = AppState.session.General.RememberSize;
        StartMaximizedCheck.Checked = AppState.session.General.StartMaximized;

        // Both handlers ignore their arguments, so they are called with nulls to set the Remove
        // button and the preview before the dialog is first shown.
        RefreshExcludeButtons(null, null);
        RefreshPreview(null, null);
    }

    /// <summary>
    /// Writes the controls back into the settings the constructor read, tells the registered
    /// windows, and saves.
    /// </summary>
    private void OkButtonClick(object sender, EventArgs e) {
        // Turns a tick back into the SearchOption that the constructor compared against: ticked
        // gives AllDirectories and unticked gives TopDirectoryOnly.
        SearchOption Option(CheckBox box) => box.Checked ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

        AppState.session.Folders.DefaultPath = defaultPathBox.Text;
        AppState.session.Folders.DefaultFolder = defaultFolderBox.Text;
        AppState.session.Folders.ExcludePatterns = ExcludeBox.Text;

        AppState.session.Browse.ShowHidden = ShowHiddenCheck.Checked;
        AppState.session.Browse.FollowLinks = FollowLinksCheck.Checked;
        AppState.session.Browse.SubfolderOption = Option(RecurseSubfoldersCheck);
        AppState.session.Browse.FolderOption = Option(RecurseFoldersCheck);
        AppState.session.Browse.IgnoreCase = IgnoreCaseCheck.Checked;
        AppState.session.Browse.ShowTooltips = SubfolderCheck.Checked;

        AppState.session.Search.FollowLinks = ShowPreviewCheck.Checked;
        AppState.session.Search.SubfolderOption = Option(WrapLinesCheck);
        AppState.session.Search.FolderOption = Option(SortFoldersCheck);
        AppState.session.Search.IgnoreCase = ShowToolbarCheck.Checked;
        AppState.session.Search.ShowTooltips = ShowStatusCheck.Checked;

        AppState.session.General.ThreadCount = ThreadCountBox.Text;
        // A timeout that is not a whole number keeps the stored one.
        if(int.TryParse(TimeoutBox.Text, out int timeout)) {
            // For example, "30" stores 30. An empty box, "2.5", or a value beyond the int range
            // such as "99999999999" leaves the stored timeout unchanged.
            AppState.session.General.Timeout = timeout;
        }
        AppState.session.General.ShowSizes = ShowSizesCheck.Checked;
        AppState.session.General.ShowDates = ShowDatesCheck.Checked;
        AppState.session.General.ShowGrid = ShowGridCheck.Checked;
        AppState.session.General.ShowIcons = ShowIconsCheck.Checked;
        AppState.session.General.FontName = fontNameBox.Text;
        AppState.session.General.ExtraPath = extraPathBox.Text;
        AppState.session.General.ExtraText = ExtraBox.Text;
        AppState.session.General.Highlight = HighlightCheck.Checked;
        AppState.session.Folders.ConfirmDelete = ConfirmDeleteCheck.Checked;

        AppState.session.General.PanelColor = ColorPanel.BackColor;
        AppState.session.General.HighlightColor = HighlightPanel.BackColor;
        AppState.session.General.PreviewColor = PreviewPanel.BackColor;

        AppState.session.General.AutoSave = AutoSaveCheck.Checked;

        // Indeterminate stands for the flags as they were, so it writes neither.
        if(combinedCheck.CheckState != CheckState.Indeterminate) {
            // Checked writes true and Unchecked writes false, and the same value goes to both
            // ListLayout.Enabled and ResultLayout.Option29.
            AppState.session.General.ListLayout.Enabled = combinedCheck.Checked;
            AppState.session.Viewer.ResultLayout.Option29 = combinedCheck.Checked;
        }

        AppState.session.General.RememberSize = RememberSizeCheck.Checked;
        AppState.session.General.StartMaximized = StartMaximizedCheck.Checked;

        // This runs after every write, so the notified Browse and Search listeners see the final
        // values; the General, Folders and Viewer changes are saved but not notified here.
        AppState.session.Browse.Notify();
        AppState.session.Search.Notify();
        // Running SaveAsync on the thread pool means its awaits do not resume on the UI thread
        // that Wait is blocking. The dialog stays frozen until the save ends, and a failed save
        // surfaces from Wait as an AggregateException.
        Task.Run(() => AppState.session.SaveAsync()).Wait();
    }

    /// <summary>
    /// Remove needs a pattern to remove.
    /// </summary>
    private void RefreshExcludeButtons(object sender, EventArgs e) {
        // This keeps RemoveExcludeClick from running on an empty box, whose Lines array would have
        // no entry for RemoveAt to remove.
        RemoveExcludeButton.Enabled = ExcludeBox.TextLength > 0;
    }

    /// <summary>
    /// Shows the chosen font in the chosen colour, or in the highlight colour when highlighting.
    /// </summary>
    private void RefreshPreview(object sender, EventArgs e) {
        // The font keeps the label's current size, so only the family follows the text box.
        PreviewLabel.Font = new Font(fontNameBox.Text, PreviewLabel.Font.Size);
        PreviewLabel.ForeColor = HighlightCheck.Checked ? HighlightPanel.BackColor : ColorPanel.BackColor;
    }

    /// <summary>
    /// This handler is shared by the colour panels: the sender must be a Panel, and it is the one
    /// that receives the chosen colour. A cancelled dialog leaves the panel and the preview as they
    /// were.
    /// </summary>
    private void PickColor(object sender, EventArgs e) {
        var panel = (Panel)sender;
        // The dialog opens on the panel's current colour, so pressing OK without choosing keeps
        // that colour.
        ColorDialog.Color = panel.BackColor;
        if(ColorDialog.ShowDialog(this) == DialogResult.OK) {
            panel.BackColor = ColorDialog.Color;
            RefreshPreview(null, null);
        }
    }

    private void PreviewButtonClick(object sender, EventArgs e) {
        // The dialog starts from the preview's font, and on OK only the font's name is copied
        // back. The size is not copied, and RefreshPreview keeps the label's own size. The using
        // block disposes the dialog on every path.
        using(var dialog = new FontPreviewDialog { Font = PreviewLabel.Font }) {
            if(dialog.ShowDialog(this) == DialogResult.OK) {
                fontNameBox.Text = dialog.Font.Name;
            }
        }
    }

    /// <summary>
    /// The chosen folder, or null when the dialog is cancelled.
    /// </summary>
    private string PickFolder(string start) {
        // The dialog opens at start, and on cancel the method returns null without changing any
        // text box.
        FolderDialog.SelectedPath = start;
        return FolderDialog.ShowDialog(this) == DialogResult.OK ? FolderDialog.SelectedPath : null;
    }

    /// <summary>
    /// The chosen file, or null when the dialog is cancelled.
    /// </summary>
    private string PickFile() {
        // No starting file is set here, so the dialog opens wherever the FileDialog was last left.
        return FileDialog.ShowDialog(this) == DialogResult.OK ? FileDialog.FileName : null;
    }

    /// <summary>
    /// Adds a pattern as a line of its own; null (a cancelled dialog) adds nothing.
    /// </summary>
    private void AddExclude(string pattern) {
        if(pattern != null) {
            // An empty box takes the pattern alone, so there is no leading blank line. A box
            // holding "*.tmp" plus the pattern "*.bak" becomes two lines, joined by
            // Environment.NewLine.
            ExcludeBox.Text = ExcludeBox.TextLength == 0 ? pattern : ExcludeBox.Text + Environment.NewLine + pattern;
        }
    }

    /// <summary>
    /// Removes the line the caret is on.
    /// </summary>
    private void RemoveExcludeClick(object sender, EventArgs e) {
        // The caret's character index is turned into a line index, and that single entry is
        // dropped. With the caret on the second of three lines, the first and third lines remain.
        var lines = ExcludeBox.Lines.ToList();
        lines.RemoveAt(ExcludeBox.GetLineFromCharIndex(ExcludeBox.SelectionStart));
        ExcludeBox.Lines = lines.ToArray();
    }

    /// <summary>
    /// The designer components are released only when disposing is true, and base.Dispose runs in
    /// the finally block even if releasing them throws.
    /// </summary>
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
