using BrightIdeasSoftware;

internal sealed partial class DuplicateFileForm
{
    private BrightIdeasSoftware.ObjectListView ResultsList;

    private bool initialized;

    private readonly FormHolder<ViewerForm> secondaryForm;

    private readonly FormHolder<MainForm> mainForm;

    private readonly DuplicateStore<DuplicateItem> store;

    private System.Threading.CancellationTokenSource scanCancellation;

    internal System.Windows.Forms.Button StartButton;

    internal System.Windows.Forms.Label ScanFolderLabel;

    internal System.Windows.Forms.TextBox PatternTextBox;

    internal System.Windows.Forms.Label PatternLabel;

    internal DoubleParser MinTimeBox;

    internal System.Windows.Forms.Label MinSizeLabel;

    internal DoubleParser MaxTimeBox;

    internal System.Windows.Forms.TextBox RegexTextBox;

    internal System.Windows.Forms.Label RegexLabel;

    internal System.Windows.Forms.Label SizeUnitLabel;

    internal System.Windows.Forms.SaveFileDialog ExportDialog;

    internal System.Windows.Forms.ContextMenuStrip ResultsContextMenu;

    internal System.Windows.Forms.ToolStripMenuItem CopyPathMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem OpenFolderMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem DeleteMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem SelectAllMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem CheckAllMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem UncheckAllMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem ExportMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem ExpandAllMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem CollapseAllMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem SortByNameMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem SortBySizeMenuItem;

    internal System.Windows.Forms.ToolStripMenuItem RefreshMenuItem;

    internal System.Windows.Forms.Button BrowseButton;

    internal System.Windows.Forms.FolderBrowserDialog FolderDialog;

    internal System.Windows.Forms.TabControl OptionsTabs;

    internal System.Windows.Forms.TabPage FiltersPage;

    internal System.Windows.Forms.TabPage SizePage;

    internal System.Windows.Forms.TabPage HashPage;

    internal System.Windows.Forms.Button AddFolderButton;

    internal System.Windows.Forms.Button RemoveFolderButton;

    internal System.Windows.Forms.Button ResetButton;

    internal System.Windows.Forms.Label SizeFromLabel;

    internal System.Windows.Forms.Label SizeToLabel;

    internal System.Windows.Forms.Label WidthLabel;

    internal System.Windows.Forms.Label HeightLabel;

    internal System.Windows.Forms.Label DurationLabel;

    internal System.Windows.Forms.Label BitrateLabel;

    internal ParsedDoubleSetting HashOffsetMinBox;

    internal ParsedDoubleSetting HashOffsetMaxBox;

    internal ParsedDoubleSetting AddMinBox;

    internal ParsedDoubleSetting OnMinBox;

    internal ParsedDoubleSetting Span1MinBox;

    internal ParsedDoubleSetting Span1MaxBox;

    internal ParsedDoubleSetting Span2MinBox;

    internal ParsedDoubleSetting Span2MaxBox;

    internal ParsedDoubleSetting Span3MinBox;

    internal ParsedDoubleSetting Span3MaxBox;

    internal ParsedDoubleSetting AddMaxBox;

    internal ParsedDoubleSetting OnMaxBox;

    internal System.Windows.Forms.Label MinRangeLabel;

    internal System.Windows.Forms.Label MaxRangeLabel;

    internal System.Windows.Forms.Label ExtraLabel1;

    internal System.Windows.Forms.Label ExtraLabel2;

    internal System.Windows.Forms.Label ExtraLabel3;

    internal System.Windows.Forms.Label ExtraLabel4;

    internal ParsedDoubleSetting AndMinBox;

    internal ParsedDoubleSetting AndMaxBox;

    internal ParsedDoubleSetting OrMinBox;

    internal ParsedDoubleSetting XorMinBox;

    internal ParsedDoubleSetting Range2MinBox;

    internal ParsedDoubleSetting Range2MaxBox;

    internal ParsedDoubleSetting Range3MinBox;

    internal ParsedDoubleSetting Range3MaxBox;

    internal ParsedDoubleSetting Range4MinBox;

    internal ParsedDoubleSetting Range4MaxBox;

    internal ParsedDoubleSetting OrMaxBox;

    internal ParsedDoubleSetting XorMaxBox;

    internal System.Windows.Forms.Label SizeLabel;

    internal System.Windows.Forms.Label TimeLabel;

    internal System.Windows.Forms.Label CountLabel;

    internal System.Windows.Forms.Label ValueLabel;

    internal System.Windows.Forms.Label MatchLabel;

    internal System.Windows.Forms.Label NameLabel;

    internal System.Windows.Forms.Label PathLabel;

    internal System.Windows.Forms.Label StatusLabel;

    internal System.Windows.Forms.StatusStrip StatusBar;

    internal System.Windows.Forms.ToolStripStatusLabel StatusText;

    internal System.Windows.Forms.ToolStripProgressBar ScanProgress;

    internal System.Windows.Forms.Button FindMissingButton;

    internal System.Windows.Forms.Button FindMismatchedButton;

    internal System.Windows.Forms.ToolStripMenuItem SettingsMenuItem;

    private System.ComponentModel.IContainer components;

    internal ParsedDoubleSetting MinFileSizeBox;

    internal System.Windows.Forms.Label FileSizeLabel;

    internal ParsedDoubleSetting MaxFileSizeBox;

    private System.Windows.Forms.Label label16;

    private System.Windows.Forms.DateTimePicker fromDatePicker;

    internal System.Windows.Forms.Label DateToLabel;

    private System.Windows.Forms.DateTimePicker toDatePicker;

    private System.Windows.Forms.Label label18;

    private FilterControl internalLevelFilter;

    private FilterControl oldFormatFilter;

    private FilterControl twoPlayerFilter;

    private FilterControl duplicatesFilter;

    private FilterControl finishedFilter;

    private System.Windows.Forms.ToolTip toolTip;

    private System.Windows.Forms.TableLayoutPanel criteriaLayout;

    private System.Windows.Forms.Panel scrollPanel;

    private System.Windows.Forms.TableLayoutPanel tlp_panelUtilityBelt;

    private System.Windows.Forms.ToolStripMenuItem lvlManualReviewSetToolStripMenuItem;

    private System.Windows.Forms.TableLayoutPanel tlp_collectPanel;

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    internal DuplicateFileForm()
    {
        secondaryForm = new FormHolder<ViewerForm>();
        mainForm = new FormHolder<MainForm>();
        InitializeComponent();
        store = new DuplicateStore<DuplicateItem>(this);
        if (AppState.session.Settings.ShowToolTips)
        {
            TypedResults.CellToolTipGetter = GetCellToolTip;
            ListViewSetup.ApplyToolTipStyle(ResultsList.CellToolTip);
        }
        AppState.session.Settings.AddListener(this);
        ConfigureColumns();
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        ResultsList = new BrightIdeasSoftware.ObjectListView { Dock = System.Windows.Forms.DockStyle.Fill };
        ResultsContextMenu = new System.Windows.Forms.ContextMenuStrip(components);
        StartButton = new System.Windows.Forms.Button { Text = "Scan", AutoSize = true };
        FindMismatchedButton = new System.Windows.Forms.Button { Text = "Find mismatched levels", AutoSize = true };
        FindMissingButton = new System.Windows.Forms.Button { Text = "Find missing levels", AutoSize = true };
        BrowseButton = new System.Windows.Forms.Button { Text = "Browse", AutoSize = true };
        // Disabled while a scan runs; no folder list exists for them to edit, so they are not shown.
        AddFolderButton = new System.Windows.Forms.Button();
        RemoveFolderButton = new System.Windows.Forms.Button();
        FolderDialog = new System.Windows.Forms.FolderBrowserDialog();
        ScanFolderLabel = new System.Windows.Forms.Label { AutoSize = true, Text = AppState.session.Paths.ScanFolder };
        PatternTextBox = new System.Windows.Forms.TextBox();
        RegexTextBox = new System.Windows.Forms.TextBox();
        MinTimeBox = new DoubleParser();
        MaxTimeBox = new DoubleParser();
        MinFileSizeBox = new ParsedDoubleSetting();
        MaxFileSizeBox = new ParsedDoubleSetting { Value = 10000d };
        fromDatePicker = new System.Windows.Forms.DateTimePicker { Value = System.Windows.Forms.DateTimePicker.MinimumDateTime };
        toDatePicker = new System.Windows.Forms.DateTimePicker { Value = System.Windows.Forms.DateTimePicker.MaximumDateTime };
        internalLevelFilter = new FilterControl();
        finishedFilter = new FilterControl();
        twoPlayerFilter = new FilterControl();
        oldFormatFilter = new FilterControl();
        duplicatesFilter = new FilterControl();
        // Read into the criteria's range sets, which nothing in a replay is tested against; not shown.
        XorMinBox = new ParsedDoubleSetting();
        XorMaxBox = new ParsedDoubleSetting();
        OnMinBox = new ParsedDoubleSetting();
        OnMaxBox = new ParsedDoubleSetting();
        OrMinBox = new ParsedDoubleSetting();
        OrMaxBox = new ParsedDoubleSetting();
        AddMinBox = new ParsedDoubleSetting();
        AddMaxBox = new ParsedDoubleSetting();
        AndMinBox = new ParsedDoubleSetting();
        AndMaxBox = new ParsedDoubleSetting();
        HashOffsetMinBox = new ParsedDoubleSetting();
        HashOffsetMaxBox = new ParsedDoubleSetting();
        Range2MinBox = new ParsedDoubleSetting();
        Range2MaxBox = new ParsedDoubleSetting();
        Range3MinBox = new ParsedDoubleSetting();
        Range3MaxBox = new ParsedDoubleSetting();
        Range4MinBox = new ParsedDoubleSetting();
        Range4MaxBox = new ParsedDoubleSetting();
        Span1MinBox = new ParsedDoubleSetting();
        Span1MaxBox = new ParsedDoubleSetting();
        Span2MinBox = new ParsedDoubleSetting();
        Span2MaxBox = new ParsedDoubleSetting();
        Span3MinBox = new ParsedDoubleSetting();
        Span3MaxBox = new ParsedDoubleSetting();
        StatusBar = new System.Windows.Forms.StatusStrip();
        ScanProgress = new System.Windows.Forms.ToolStripProgressBar();
        StatusText = new System.Windows.Forms.ToolStripStatusLabel();
        criteriaLayout = new System.Windows.Forms.TableLayoutPanel { Dock = System.Windows.Forms.DockStyle.Top, AutoSize = true, ColumnCount = 3 };
        System.Windows.Forms.FlowLayoutPanel buttons = new System.Windows.Forms.FlowLayoutPanel { AutoSize = true };
        foreach ((string caption, System.Windows.Forms.Control first, System.Windows.Forms.Control second) in new (string, System.Windows.Forms.Control, System.Windows.Forms.Control)[]
        {
            ("Folder", BrowseButton, ScanFolderLabel),
            ("File names", PatternTextBox, null),
            ("Level name", RegexTextBox, null),
            ("Time", MinTimeBox, MaxTimeBox),
            ("Size (KB)", MinFileSizeBox, MaxFileSizeBox),
            ("Date", fromDatePicker, toDatePicker),
            ("Internal level", internalLevelFilter, null),
            ("Finished", finishedFilter, null),
            ("Two players", twoPlayerFilter, null),
            ("Old level format", oldFormatFilter, null),
            ("Duplicates", duplicatesFilter, null),
            (string.Empty, buttons, null)
        })
        {
            criteriaLayout.Controls.Add(new System.Windows.Forms.Label { Text = caption, AutoSize = true, Anchor = System.Windows.Forms.AnchorStyles.Left });
            criteriaLayout.Controls.Add(first);
            criteriaLayout.SetColumnSpan(first, second == null ? 2 : 1);
            if (second != null)
            {
                criteriaLayout.Controls.Add(second);
            }
        }
        buttons.Controls.AddRange(new System.Windows.Forms.Control[] { StartButton, FindMismatchedButton, FindMissingButton });
        StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { ScanProgress, StatusText });
        ResultsContextMenu.Items.Add("Open level", null, OpenMenuItemClick);
        ResultsContextMenu.Items.Add("Show replays", null, ShowGroupsClick);
        ResultsContextMenu.Items.Add("Rename", null, (sender, e) => ShowDialogOnSelection(() => new ListEditorForm(TypedResults.SelectedObjects, this)));
        ResultsContextMenu.Items.Add("Pick players", null, (sender, e) => ShowDialogOnSelection(() => new PalettePicker(GetSelectedGroups())));
        ResultsList.ContextMenuStrip = ResultsContextMenu;
        ResultsList.ItemActivate += ShowGroupsClick;
        StartButton.Click += ScanButtonClick;
        FindMismatchedButton.Click += ScanButtonClick;
        FindMissingButton.Click += ScanButtonClick;
        BrowseButton.Click += (sender, e) =>
        {
            if (FolderDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                ScanFolderLabel.Text = AppState.session.Paths.DefaultFolder = FolderDialog.SelectedPath;
            }
        };
        ClientSize = new System.Drawing.Size(720, 640);
        Text = "Replays";
        Controls.Add(ResultsList);
        Controls.Add(criteriaLayout);
        Controls.Add(StatusBar);
    }

    /// <summary>
    /// The list's columns: one per property of a row.
    /// </summary>
    private void ConfigureColumns() => ListViewSetup.Configure<DuplicateItem>(ResultsList, true);

    protected override System.Drawing.Size DefaultSize
    {
        get
        {
            return new System.Drawing.Size(600, 400);
        }
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
}
