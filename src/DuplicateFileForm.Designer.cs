using BrightIdeasSoftware;

internal sealed partial class DuplicateFileForm
{
    private BrightIdeasSoftware.ObjectListView ResultsList;

    private bool initialized;

    private readonly FormHolder<MainForm2> secondaryForm;

    private readonly FormHolder<MainForm> mainForm;

    private readonly DuplicateStore<DuplicateItem> store;

    private System.Threading.CancellationTokenSource scanCancellation;

    internal System.Windows.Forms.Button StartButton;

    internal System.Windows.Forms.Label ScanFolderLabel;

    internal System.Windows.Forms.TextBox PatternTextBox;

    internal System.Windows.Forms.Label PatternLabel;

    internal DoubleParser MinSizeBox;

    internal System.Windows.Forms.Label MinSizeLabel;

    internal DoubleParser MaxSizeBox;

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

    internal System.Windows.Forms.Button SaveButton;

    internal System.Windows.Forms.Button LoadButton;

    internal System.Windows.Forms.ToolStripMenuItem SettingsMenuItem;

    private System.ComponentModel.IContainer components;

    internal ParsedDoubleSetting MinFileSizeBox;

    internal System.Windows.Forms.Label FileSizeLabel;

    internal ParsedDoubleSetting MaxFileSizeBox;

    private System.Windows.Forms.Label label16;

    private System.Windows.Forms.DateTimePicker dtp_startDate;

    internal System.Windows.Forms.Label DateToLabel;

    private System.Windows.Forms.DateTimePicker dtp_endDate;

    private System.Windows.Forms.Label label18;

    private FilterControl betterLevelLinkLabel;

    private FilterControl btn_selectQuickestLevel;

    private FilterControl btn_selectWorstLevel;

    private FilterControl btn_selectersFrame;

    private FilterControl btn_selectAll;

    private System.Windows.Forms.ToolTip tt;

    private System.Windows.Forms.TableLayoutPanel tlp_mainSearch;

    private System.Windows.Forms.Panel scrollPanel;

    private System.Windows.Forms.TableLayoutPanel tlp_panelUtilityBelt;

    private System.Windows.Forms.ToolStripMenuItem lvlManualReviewSetToolStripMenuItem;

    private System.Windows.Forms.TableLayoutPanel tlp_collectPanel;

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    internal DuplicateFileForm()
    {
        secondaryForm = new FormHolder<MainForm2>();
        mainForm = new FormHolder<MainForm>();
        InitializeComponent();
        store = new DuplicateStore<DuplicateItem>(this);
        if (AppState.session.Settings.ShowToolTips)
        {
            TypedResults.CellToolTipGetter = GetCellToolTip;
            ListViewSetup.ApplyToolTipStyle(ResultsList.CellToolTip);
        }
        AppState.session.Settings.AddListener(this);
        LoadLayout();
    }

    private void InitializeComponent() => throw new System.NotImplementedException();

    private void LoadLayout() => throw new System.NotImplementedException();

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
