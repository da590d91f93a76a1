/*
 * Searches level files in two background passes and lists the matches. SearchButtonClick first
 * gathers the level and replay paths from the session's folders. ScanFiles then reads each replay
 * and fills episodeChanges and levelsWithReplays, keyed by lower-case level file name. Next,
 * SearchCriteria is built from the pattern, date, size and range boxes, and FindMatches adds each
 * matching level to hitStore. FinishSearch moves the hits into ResultsList and empties hitStore.
 * The cts field is the shared switch between these steps: it is set for the whole search and makes
 * the same button cancel it. Selected results open in a MainForm, and a selected level's replays
 * open in a ViewerForm.
 */
using BrightIdeasSoftware;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

internal sealed partial class SearchForm : FormBase, IMessageSink {
    /// <summary>
    /// Non-null exactly from the start of a search until FinishSearch runs; SearchButtonClick reads
    /// it to decide between starting and cancelling.
    /// </summary>
    private CancellationTokenSource? cts;

    private readonly FormHolder<ViewerForm> viewerHolder = new();
    /// <summary>
    /// Replaced with a new dictionary at every search start, so ReplaysOf only sees the replays
    /// from the latest search.
    /// </summary>
    private Dictionary<string, List<HashGroup<FileInfoItem>>> episodeChanges = new();

    /// <summary>
    /// OpenSelectedClick uses this to show the selected result.
    /// </summary>
    private readonly FormHolder<MainForm> recordSearchFormHelper = new();
    /// <summary>
    /// Filled only by FindMatches and emptied by FinishSearch after it is handed to ResultsList, so
    /// each search starts with no hits.
    /// </summary>
    private readonly DuplicateStore<SearchHit> hitStore;
    private readonly ChannelGroup channels = new();

    private readonly TypedObjectListView<FileItem> typedFileList;
    private readonly TypedObjectListView<FolderItem> typedFolderList;

    private System.ComponentModel.IContainer? components;
    internal ObjectListView ResultsList;
    internal OLVColumn FileNameColumn;
    internal OLVColumn PathColumn;
    internal OLVColumn SizeColumn;
    internal OLVColumn ModifiedColumn;
    internal OLVColumn CreatedColumn;
    internal OLVColumn AccessedColumn;
    internal OLVColumn AttributesColumn;
    internal OLVColumn OwnerColumn;
    internal OLVColumn MatchCountColumn;
    internal TabControl MainTabs;
    internal TabPage SearchTab;
    private TableLayoutPanel searchLayout;
    internal ParsedDoubleSetting MinSizeBox;
    private DateTimePicker toDatePicker;
    internal ParsedDoubleSetting MaxSizeBox;
    internal Label MinSizeLabel;
    private DateTimePicker fromDatePicker;
    private Label toDateLabel;
    internal Label ModifiedFromLabel;
    internal TabPage FilterTab;
    internal Button SearchButton;
    internal Label PathLabel;
    internal StatusStrip StatusBar;
    internal ToolStripStatusLabel StatusLabel;
    internal ToolStripProgressBar ProgressBar;
    private FlowLayoutPanel filterFlowPanel;
    private FilterControl compareFilter;
    private TableLayoutPanel patternLayout;
    private Label patternLabel1;
    private Label patternLabel2;
    private Label patternLabel3;
    private Label patternLabel4;
    private Label patternLabel5;
    private Label patternLabel6;
    private TextBox patternBox1;
    private TextBox patternBox2;
    private TextBox patternBox3;
    private TextBox patternBox4;
    private TextBox patternBox5;
    private TextBox patternBox6;
    internal Label SingleTotalLabel;
    internal Label singleTotalToLabel;
    internal TextBox MinSingleTotalBox;
    private Label multiTotalLabel;
    private Label multiTotalToLabel;
    internal TextBox MaxSingleTotalBox;
    internal TextBox MaxMultiTotalBox;
    internal TextBox MinMultiTotalBox;
    private Label filesPatternLabel;
    private TextBox filesPatternBox;
    private Label listsLabel;
    private TableLayoutPanel listsLayout;
    private ObjectListView fileListView;
    private ObjectListView folderListView;
    private Label fileListLabel;
    private Label folderListLabel;
    private Button actionButton;
    private Label rowLabel1;
    private Label rowLabel2;
    private Label rowLabel3;
    private Label rowLabel4;
    private Label rowLabel5;
    private Label rowLabel6;
    private Label rowLabel7;
    private Label rowLabel8;
    private Label rowLabel9;
    private Label rowLabel10;
    private Label rowLabel11;
    private Label rowLabel12;
    private Label rowLabel13;
    private Label rowLabel14;
    private Label rowLabel15;
    private ParsedDoubleSetting minBox1;
    private ParsedDoubleSetting minBox2;
    private ParsedDoubleSetting minBox3;
    private ParsedDoubleSetting minBox4;
    private ParsedDoubleSetting minBox5;
    private ParsedDoubleSetting minBox6;
    private ParsedDoubleSetting minBox7;
    private ParsedDoubleSetting minBox8;
    private ParsedDoubleSetting minBox9;
    private ParsedDoubleSetting minBox10;
    private ParsedDoubleSetting minBox11;
    private ParsedDoubleSetting minBox12;
    private ParsedDoubleSetting minBox13;
    private ParsedDoubleSetting minBox14;
    private ParsedDoubleSetting minBox15;
    private Label separatorLabel1;
    private Label separatorLabel2;
    private Label separatorLabel3;
    private Label separatorLabel4;
    private Label separatorLabel5;
    private Label separatorLabel6;
    private Label separatorLabel7;
    private Label separatorLabel8;
    private Label separatorLabel9;
    private Label separatorLabel10;
    private Label separatorLabel11;
    private Label separatorLabel12;
    private Label separatorLabel13;
    private Label separatorLabel14;
    private Label separatorLabel15;
    private ParsedDoubleSetting maxBox1;
    private ParsedDoubleSetting maxBox2;
    private ParsedDoubleSetting maxBox3;
    private ParsedDoubleSetting maxBox4;
    private ParsedDoubleSetting maxBox5;
    private ParsedDoubleSetting maxBox6;
    private ParsedDoubleSetting maxBox7;
    private ParsedDoubleSetting maxBox8;
    private ParsedDoubleSetting maxBox9;
    private ParsedDoubleSetting maxBox10;
    private ParsedDoubleSetting maxBox11;
    private ParsedDoubleSetting maxBox12;
    private ParsedDoubleSetting maxBox13;
    private ParsedDoubleSetting maxBox14;
    private ParsedDoubleSetting maxBox15;
    private ContextMenuStrip resultsMenu;
    private ToolStripMenuItem resultsMenuItem1;
    private ToolStripMenuItem resultsMenuItem2;
    private ContextMenuStrip listMenu;
    private ToolStripMenuItem listMenuItem1;
    private ToolStripMenuItem listMenuItem2;
    private ToolStripMenuItem listMenuItem3;
    private ToolStripMenuItem listMenuItem4;
    private ToolStripMenuItem listMenuItem5;
    private Label rowLabel16;
    private ParsedDoubleSetting minBox16;
    private ParsedDoubleSetting maxBox16;
    private Label separatorLabel16;
    private Label rowLabel17;
    private ParsedDoubleSetting minBox17;
    private ParsedDoubleSetting maxBox17;
    private Label separatorLabel17;
    private ToolStripMenuItem extraMenuItem1;
    private ToolStripMenuItem extraMenuItem2;
    private Label hintLabel;

    public SearchForm() {
        InitializeComponent();

        hitStore = new(this);
        typedFileList = new(fileListView);
        typedFolderList = new(folderListView);

        ListViewSetup.Configure<FileItem>(fileListView, true);
        ListViewSetup.Configure<FolderItem>(folderListView, true);
        // The two lists show channels' Files and Folders collections.
        fileListView.SetObjects(channels.Files);
        folderListView.SetObjects(channels.Folders);

        // The tooltip getter is attached only when tooltips are on at construction time, so
        // changing that setting later has no effect here.
        if(AppState.session.Search.ShowTooltips) {
            TypedResults.CellToolTipGetter = GetCellToolTip;
            ListViewSetup.ApplyToolTipStyle(ResultsList.CellToolTip);
        }

        AppState.session.Search.Register(this);
        Notify();
    }

    protected override Size DefaultSize => new(600, 400);

    /// <summary>
    /// Each use builds a new typed wrapper over ResultsList.
    /// </summary>
    private TypedObjectListView<SearchHit> TypedResults => new(ResultsList);

    private string SearchFileFilter => filesPatternBox.Text;

    private string GetCellToolTip(OLVColumn column, SearchHit hit) => hit.GetFile();

    /// <summary>
    /// The six pattern boxes as regular expressions; null when one of them is not valid.
    /// </summary>
    private (Regex, Regex, Regex, Regex, Regex, Regex)? BuildPatterns() {
        // The IgnoreCase setting applies to all six patterns alike.
        var options = AppState.session.Search.IgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None;
        try {
            // An empty box gives an empty regex, which matches every string, so a blank pattern
            // filters nothing. An unbalanced pattern such as "(" throws an ArgumentException, and
            // the method returns null.
            return (new Regex(patternBox1.Text, options), new Regex(patternBox2.Text, options), new Regex(patternBox3.Text, options),
                new Regex(patternBox4.Text, options), new Regex(patternBox5.Text, options), new Regex(patternBox6.Text, options));
        } catch (ArgumentException) {
            return null;
        }
    }

    /// <summary>
    /// Reports are posted, so one of the first pass may arrive after the second set a smaller
    /// maximum.
    /// </summary>
    private void ReportProgress(int value, string text) {
        // Setting Value above Maximum throws, so the report is clamped. For example, a first-pass
        // report of 25 that arrives after Maximum was set to 10 shows 10.
        ProgressBar.Value = Math.Min(value, ProgressBar.Maximum);
        StatusLabel.Text = text;
    }

    /// <summary>
    /// Reads the replays' headers: the level files that have replays go into levelsWithReplays, and each
    /// one's replays into episodeChanges, both keyed by the lower-case file name. Unreadable
    /// replays are skipped.
    /// </summary>
    private void ScanFiles(string[] replays, IProgress<(int, string)> progress, List<string> levelsWithReplays, CancellationToken token, List<HashGroup<Entry>> eps) {
        // This runs on the thread pool. Each Report is posted to the UI thread through the
        // Progress object created in SearchButtonClick.
        for(int i = 0; i < replays.Length; i++) {
            // Cancellation is checked once per file, so a cancel takes effect between replays.
            token.ThrowIfCancellationRequested();
            // The count is reported as i + 1, so the last file reports replays.Length, which is
            // the bar's maximum for this pass.
            progress.Report((i + 1, Path.GetFileName(replays[i])));
            FileInfoItem replay;
            try {
                replay = FileInfoItem.FromFile(replays[i]);
            } catch(Exception e) when(e is ReplayReadException || e is IOException || e is UnauthorizedAccessException) {
                continue;
            }
            // The key comes from the level name held in the replay, lower-cased, so "Level.lev"
            // and "LEVEL.LEV" share one group.
            string level = replay.FileName.ToLowerInvariant();
            // Only the first replay of a level creates its group and adds the level, so
            // levelsWithReplays holds each name once.
            if(!episodeChanges.TryGetValue(level, out var group)) {
                episodeChanges[level] = group = new();
                levelsWithReplays.Add(level);
            }
            group.Add(HashGroup<FileInfoItem>.Create(replays[i], replay));
        }
    }

    /// <summary>
    /// Reads each level and keeps those that meet the criteria in hitStore. Levels that cannot be
    /// read are skipped.
    /// </summary>
    private void FindMatches(List<string> levels, List<string> levelsWithReplays, IProgress<(int, string)> progress, CancellationToken token, SearchCriteria criteria) {
        // This runs on the thread pool after ScanFiles has finished, and it reads the
        // levelsWithReplays list that ScanFiles built.
        for(int i = 0; i < levels.Count; i++) {
            token.ThrowIfCancellationRequested();
            progress.Report((i + 1, Path.GetFileName(levels[i])));
            try {
                // The path's file name is lower-cased the same way ScanFiles builds its keys, so
                // "C:\levels\Foo.lev" counts as having replays when a replay names "foo.lev".
                if(criteria.Matches(levels[i], Entry.Load(levels[i]), levelsWithReplays.Contains(Path.GetFileName(levels[i]).ToLowerInvariant()))) {
                    hitStore.Add(new SearchHit { FilePath = levels[i] });
                }
            } catch(Exception e) when(e is IOException || e is InvalidDataException || e is UnauthorizedAccessException) {
            }
        }
    }

    /// <summary>
    /// Lists the hits found, including those found before a cancel, and makes the button start
    /// a new search.
    /// </summary>
    private void FinishSearch(Button button, string text) {
        // Clearing cts makes the next click start a new search instead of cancelling.
        button.Text = text;
        cts = null;
        // hitStore is handed to ResultsList before it is cleared, so the next search collects into
        // an empty store.
        ResultsList.SetObjects(hitStore);
        hitStore.Clear();
        ProgressBar.Value = 0;
    }

    private bool HasSelection() => TypedResults.SelectedObject != null;

    /// <summary>
    /// The replays of a level file that the last search found; null when it found none.
    /// </summary>
    private List<HashGroup<FileInfoItem>> ReplaysOf(string file) => episodeChanges.TryGetValue(Path.GetFileName(file).ToLowerInvariant(), out var groups) ? groups : null;

    protected override void Dispose(bool disposing) {
        if(disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The same button starts and cancels. A second click while cts is set cancels the token, so
    /// the running await ends with OperationCanceledException; FinishSearch clears cts.
    /// </summary>
    private async void SearchButtonClick(object o, EventArgs e) {
        // This is a second click during a search: it only signals the token, and the running
        // handler call does the clean-up.
        if(cts != null) {
            cts.Cancel();
        } else {
            // A refused scan shows a message and returns before cts is set, so the button still
            // starts a search.
            if(!Guard.CanScan()) {
                ListViewSetup.ShowMessage(Strings.Get(1873298827), Strings.Get(1873283907), MessageBoxIcon.Error);
                return;
            }
            // The patterns are checked before any file is read, so an invalid regex stops the
            // search at no cost.
            var patterns = BuildPatterns();
            if(patterns == null) {
                ListViewSetup.ShowMessage(Strings.Get(1873298895), Strings.Get(1873283907), MessageBoxIcon.Error);
                return;
            }

            // The two file sets are gathered on the UI thread before any background work starts,
            // so a slow disk blocks the window here. Globs are case-sensitive on Linux, so the hidden
            // patterns are matched ignoring case by PatternHolder.Filter.
            var allLevelFiles = PatternHolder.Filter(Directory.GetFiles(AppState.session.Folders.DefaultPath, "*", AppState.session.Search.SubfolderOption), Strings.Get(1873284976));
            // Replays are copied into an array because ScanFiles takes one.
            var replayFiles = PatternHolder.Filter(Directory.GetFiles(AppState.session.Folders.DefaultFolder, "*", AppState.session.Search.FolderOption), Strings.Get(1873298440)).ToArray();
            // The levels are narrowed a second time by the user's file pattern box; the replays
            // are not.
            var levelFiles = PatternHolder.Filter(allLevelFiles, SearchFileFilter).ToList();

            // The progress bar is sized for the first pass over replayFiles, then resized to
            // levelFiles.Count before the second pass.
            ProgressBar.Maximum = replayFiles.Length;

            // Created on the UI thread, so each report runs ReportProgress there.
            var progress = new Progress<(int, string)>(report => ReportProgress(report.Item1, report.Item2));

            var levelsWithReplays = new List<string>();
            // The previous search's replay index is dropped here, before the first pass starts.
            episodeChanges = new();
            // From here on, a click on the button cancels this search.
            cts = new();
            var token = cts.Token;

            // levelsWithReplays and eps are filled by ScanFiles and levelsWithReplays is then read
            // by FindMatches, so the first pass must finish before the second starts.
            var eps = new List<HashGroup<Entry>>();

            // The handler's sender is taken as the button whose caption is swapped for the search.
            var button = (Button)o;
            var caption = button.Text;
            // The original caption is kept so FinishSearch can put it back after either pass
            // ends or is cancelled.
            button.Text = Strings.Get(1873289604);

            try {
                // The token is also given to Task.Run, so a cancel before the pass starts throws
                // OperationCanceledException without running ScanFiles.
                await Task.Run(() => ScanFiles(replayFiles, progress, levelsWithReplays, token, eps), token);
            } catch (OperationCanceledException) {
                // A cancel during the first pass ends the search before any level is checked, so
                // the result list is left empty.
                FinishSearch(button, caption);
                return;
            }
            // The bar is resized for the level pass, and ReportProgress clamps any late first-pass
            // reports to this new maximum.
            ProgressBar.Maximum = levelFiles.Count;

            // The tuple is unpacked in the order that BuildPatterns built it, from patternBox1 to
            // patternBox6.
            var (fileNamePattern, levelNamePattern, graphicsPattern, groundPattern, skyPattern, bestTimeNamesPattern) = patterns.Value;

            // A number or time that does not parse is told, and the search ends.
            SearchCriteria criteria;
            try {
                // The criteria are built on the UI thread between the two passes. The (long) cast
                // truncates the kilobyte value before multiplying, so 1.5 becomes 1 and then 1024
                // bytes.
                criteria = new SearchCriteria {
                    CompareMode = FilterRanges.ModeFrom(compareFilter),

                    DateRange = new(fromDatePicker.Value, toDatePicker.Value),
                    // Sizes are entered in kilobytes and multiplied by 1024 as long, so 2048 becomes
                    // 2097152 bytes.
                    SizeRange = new((long)MinSizeBox.GetValue() * 1024, (long)MaxSizeBox.GetValue() * 1024),

                    FileNamePattern = fileNamePattern,
                    LevelNamePattern = levelNamePattern,
                    GraphicsPattern = graphicsPattern,
                    GroundPattern = groundPattern,
                    SkyPattern = skyPattern,
                    BestTimeNamesPattern = bestTimeNamesPattern,
                    SingleTotalRange = PatternHolder.ParseRange(MinSingleTotalBox.Text, MaxSingleTotalBox.Text),
                    MultiTotalRange = PatternHolder.ParseRange(MinMultiTotalBox.Text, MaxMultiTotalBox.Text),
                    Metric01 = Range<int>.FromBoxes(minBox1, maxBox1),
                    Metric03 = Range<int>.FromBoxes(minBox3, maxBox3),
                    Metric02 = Range<int>.FromBoxes(minBox2, maxBox2),
                    Metric04 = Range<int>.FromBoxes(minBox4, maxBox4),
                    Metric05 = Range<int>.FromBoxes(minBox14, maxBox14),
                    Metric06 = Range<int>.FromBoxes(minBox15, maxBox15),
                    Metric07 = Range<int>.FromBoxes(minBox10, maxBox10),
                    Metric08 = Range<int>.FromBoxes(minBox11, maxBox11),
                    Metric09 = Range<int>.FromBoxes(minBox12, maxBox12),
                    Metric10 = Range<int>.FromBoxes(minBox13, maxBox13),
                    Metric11 = Range<int>.FromBoxes(minBox5, maxBox5),
                    AppleRangesByKind = new Dictionary<MatchKind, Range<int>>() {
                        { MatchKind.Exact, Range<int>.FromBoxes(minBox17, maxBox17) },
                        { MatchKind.StartsWith, Range<int>.FromBoxes(minBox6, maxBox6) },
                        { MatchKind.EndsWith, Range<int>.FromBoxes(minBox7, maxBox7) },
                        { MatchKind.Contains, Range<int>.FromBoxes(minBox8, maxBox8) },
                        { MatchKind.Pattern, Range<int>.FromBoxes(minBox9, maxBox9) }
                    }
                };
            } catch(FormatException) {
                // On a parse error the levels are not searched, and the replay index from the
                // first pass is kept.
                ListViewSetup.ShowMessage(Strings.Get(1873307277), Strings.Get(1873283907), MessageBoxIcon.Error);
                FinishSearch(button, caption);
                return;
            }

            try {
                // A cancel during the level pass is swallowed, so the hits found so far are still
                // listed.
                await Task.Run(() => FindMatches(levelFiles, levelsWithReplays, progress, token, criteria), token);
            } catch (OperationCanceledException) {
            }

            FinishSearch(button, caption);
        }
    }

    /// <summary>
    /// With no selection the method returns before the cursor changes.
    /// </summary>
    private async void OpenSelectedClick(object? o, EventArgs? e) {
        var selected = TypedResults.SelectedObject;
        if(selected == null) {
            return;
        }

        Cursor = Cursors.WaitCursor;

        // The form is shown before InitializeAsync is awaited, and Open runs only after
        // initialisation completes.
        recordSearchFormHelper.GetOrCreate().Show();
        await recordSearchFormHelper.GetOrCreate().InitializeAsync();
        recordSearchFormHelper.GetOrCreate().Open(selected.GetFile());

        // The default cursor is restored only after Open returns.
        Cursor = Cursors.Default;
    }

    private async void ShowReplays(ViewerForm resultForm) {
        if(!HasSelection()) {
            return;
        }

        // A level without replays has none to show.
        var groups = ReplaysOf(TypedResults.SelectedObject.GetFile());
        // This check returns before resultForm is shown, so a level with no replays never opens
        // the viewer.
        if(groups == null) {
            return;
        }

        // Show, InitializeAsync and Open run in the same order as in OpenSelectedClick.
        resultForm.Show();
        await resultForm.InitializeAsync();
        resultForm.Open(groups);
    }

}
