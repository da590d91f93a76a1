/*
 * Finds replay files in the scan folder that pass the user's filters. Unless hashing is skipped,
 * it then narrows them within each level to the files whose bytes repeat, or to the files that are
 * unique. ScanButtonClick fills a ScanContext, then ScanFiles and HashFiles run on the thread pool
 * and report through Progress to ReportProgress on the UI thread, and Finish lists the kept rows
 * and restores the controls. While scanCancellation is set a scan is running, and another click
 * cancels it. Menu handlers open a selected row's level in the main form or its replays in the
 * viewer, after checking the selection and the file.
 */
using BrightIdeasSoftware;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

internal sealed partial class DuplicateFileForm : FormBase, IMessageSink
{
    [Serializable]
    private sealed partial class LinqDelegateCache
    {
        /// <summary>
        /// Each delegate field starts null and is filled by ??= where it is first used, so the
        /// lambda is built once and later calls reuse the same instance.
        /// </summary>
        public static Func<string, string> KeySelector;

        public static Func<IGrouping<string, string>, bool> NonEmptyGroupPredicate;

        public static Func<IGrouping<string, string>, IEnumerable<string>> GroupValues;

        public static Func<string, DuplicateItem> ToCacheItem;

        public static Func<string, long> FileLength;

        public static Func<IGrouping<long, string>, bool> LongGroupPredicate;

        public static Func<IGrouping<long, string>, IEnumerable<string>> LongGroupValues;

        public static Func<IGrouping<string, string>, bool> StringGroupPredicate;

        public static Func<IGrouping<string, string>, IEnumerable<string>> StringGroupValues;

        public static Func<string, DuplicateItem> ToItem;

        public static Func<DuplicateItem, HashGroup<FileInfoItem>> ToEntries;

        public static Func<DuplicateItem, double> SizeSelector;

        public static Func<DuplicateItem, double> TimeSelector;

        public static Func<HashGroup<FileInfoItem>, FileInfoItem> FirstEntry;

        public static Predicate<OLVColumn> HasMatch;

        public static Func<OLVColumn, int, (int, int)> CellIndex;

        public static Comparison<(int, int)> TupleComparer;

        public static Func<(int, int), int> TupleKey;

        public static Func<DuplicateItem, bool> IsCheckedItem;

        /// <summary>
        /// The single instance whose SelectFirstEntry method ShowGroupsClick binds into FirstEntry.
        /// </summary>
        public static readonly LinqDelegateCache Instance = new LinqDelegateCache();

        /// <summary>
        /// Takes the group's value as its representative entry, the same entry the rest of the form
        /// reads for file name and existence.
        /// </summary>
        public FileInfoItem SelectFirstEntry(HashGroup<FileInfoItem> group) => group.GetValue();
    }

    private sealed partial class FileNameCapture
    {
        /// <summary>
        /// Set by OpenMenuItemClick to the selected entry's file name before Matches is used as a
        /// predicate.
        /// </summary>
        public string FileName;

        /// <summary>
        /// Compares only the file-name part of the path through Formatter.SameName, so the folder
        /// part plays no role in a match.
        /// </summary>
        public bool Matches(string path) => Formatter.SameName(Path.GetFileName(path), FileName);
    }

    private sealed partial class ScanContext
    {
        /// <summary>
        /// The form whose controls ReportProgress and Finish update; both of them must run on the
        /// UI thread.
        /// </summary>
        public DuplicateFileForm Owner;

        /// <summary>
        /// When true, ScanFiles builds no level groups and ScanButtonClick skips the HashFiles
        /// pass, so every accepted file is listed.
        /// </summary>
        public bool SkipHashing;

        /// <summary>
        /// Paths to read in the first pass; its count is that pass's total and the progress bar's
        /// maximum.
        /// </summary>
        public List<string> FilePaths;

        /// <summary>
        /// Counts files in ScanFiles, then is reset to 0 and counts level groups in HashFiles.
        /// </summary>
        public int ProcessedCount;

        public List<string> SelectedFolders;

        /// <summary>
        /// The filter each read replay must pass to be kept, built from the form's controls.
        /// </summary>
        public ScanCriteria Criteria;

        /// <summary>
        /// Keyed by the replay's level name upper-cased with the invariant culture; content hashes
        /// are computed later, inside each list.
        /// </summary>
        public Dictionary<string, List<DuplicateItem>> GroupsByHash;

        /// <summary>
        /// The rows to list. ScanFiles appends each accepted replay, HashFiles clears it and
        /// refills it level by level, and Finish shows whatever it holds, also after cancellation.
        /// </summary>
        public List<DuplicateItem> Duplicates;

        /// <summary>
        /// Reports the tuple (done, total, kept, unreadable); it is created on the UI thread, so
        /// its callback runs there.
        /// </summary>
        public IProgress<(int, int, int, int)> Progress;

        public CancellationToken CancelToken;

        /// <summary>
        /// Read by HashFiles: true keeps the files whose content repeats, false keeps the rest.
        /// </summary>
        public bool KeepRepeated;

        /// <summary>
        /// The button that started the scan; Finish puts OriginalButtonText back on it.
        /// </summary>
        public Button ClickedButton;

        public string OriginalButtonText;

        /// <summary>
        /// On the UI thread: files (or groups) done, their count, rows kept and files that could
        /// not be read.
        /// </summary>
        public void ReportProgress((int, int, int, int) progress)
        {
            // Clamped because a ProgressBar throws for a Value above Maximum; a report of 120
            // against a maximum of 80 shows 80.
            Owner.ScanProgress.Value = Math.Min(progress.Item1, Owner.ScanProgress.Maximum);
            // For example, the report (5, 20, 3, 1) shows "5/20: 3 (1)".
            Owner.StatusText.Text = progress.Item1 + "/" + progress.Item2 + ": " + progress.Item3 + " (" + progress.Item4 + ")";
        }

        /// <summary>
        /// On the pool: reads each replay and keeps those the criteria accept. A file that cannot
        /// be read is skipped and counted; it does not end the scan.
        /// </summary>
        public void ScanFiles()
        {
            // Counted per call and sent in every report, so the status shows how many files could
            // not be read so far.
            int skipped = 0;
            foreach (string path in FilePaths)
            {
                // Checked before each file; the OperationCanceledException ends the task, and
                // ScanButtonClick catches it and calls Finish.
                CancelToken.ThrowIfCancellationRequested();
                try
                {
                    // The replay is read here; any exception from reading it, from the criteria or
                    // from grouping lands in the catch below.
                    DuplicateItem item = new DuplicateItem(path);
                    if (Criteria.Accepts(item))
                    {
                        // Added even when hashing follows, because HashFiles clears this list and
                        // rebuilds it.
                        Duplicates.Add(item);
                        if (!SkipHashing)
                        {
                            // Replays can only be copies of each other when they are of the same level.
                            if (!GroupsByHash.TryGetValue(item.Level.ToUpperInvariant(), out List<DuplicateItem> group))
                            {
                                // Upper-casing with the invariant culture puts "level" and "LEVEL"
                                // into one list.
                                GroupsByHash.Add(item.Level.ToUpperInvariant(), group = new List<DuplicateItem>());
                            }
                            group.Add(item);
                        }
                    }
                }
                catch (Exception)
                {
                    skipped++;
                }
                // Prefix increment, so the first report already counts the file just handled: (1,
                // 20, 1, 0) after one accepted file of 20.
                Progress.Report((++ProcessedCount, FilePaths.Count, Duplicates.Count, skipped));
            }
        }

        /// <summary>
        /// On the pool, one level at a time: the files of the same length and the same content hash
        /// repeat. KeepRepeated keeps those, otherwise the files whose content is unique stay.
        /// </summary>
        public void HashFiles()
        {
            // Cleared because ScanFiles put every accepted file here; only the files this pass
            // chooses remain.
            Duplicates.Clear();
            foreach (List<DuplicateItem> group in GroupsByHash.Values)
            {
                CancelToken.ThrowIfCancellationRequested();
                // Paths are first grouped by file length, and lengths held by a single file are
                // dropped, so only files that could be equal are hashed. The rest are grouped by
                // MD5, and only hashes shared by two or more files are kept. With lengths of 100,
                // 100 and 200 bytes, only the two 100-byte files are hashed, and both enter the
                // set if their hashes agree.
                HashSet<string> repeated = new HashSet<string>(group.Select(item => item.Path)
                    .GroupBy(LinqDelegateCache.FileLength ??= path => new FileInfo(path).Length)
                    .Where(LinqDelegateCache.LongGroupPredicate ??= sameLength => sameLength.Count() > 1)
                    .SelectMany(LinqDelegateCache.LongGroupValues ??= sameLength => sameLength)
                    .GroupBy(HashOf)
                    .Where(LinqDelegateCache.StringGroupPredicate ??= sameHash => sameHash.Count() > 1)
                    .SelectMany(LinqDelegateCache.StringGroupValues ??= sameHash => sameHash));
                // An item stays when its membership in the set equals KeepRepeated. In the example
                // above, true keeps the two matching files and false keeps only the 200-byte one.
                Duplicates.AddRange(group.Where(item => repeated.Contains(item.Path) == KeepRepeated));
                // One report per level group, with the unreadable count fixed at 0 in this pass.
                Progress.Report((++ProcessedCount, GroupsByHash.Count, Duplicates.Count, 0));
            }
        }

        private static string HashOf(string path)
        {
            // Hashes the whole file content with a fresh MD5 instance on each call; the hasher and
            // the stream are disposed before returning.
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                // BitConverter gives hyphen-separated hex, which serves only as a grouping key.
                return BitConverter.ToString(md5.ComputeHash(stream));
            }
        }

        /// <summary>
        /// On the UI thread, after the scan ends or is cancelled: lists what was kept, by size and
        /// then time so copies stand together, and gives the buttons back.
        /// </summary>
        public void Finish()
        {
            // Sorted by Size, then by the group value's MaxDuration, so rows with equal size and
            // time lie next to each other.
            Owner.ResultsList.SetObjects(Duplicates.OrderBy(LinqDelegateCache.SizeSelector ??= item => item.Size).ThenBy(LinqDelegateCache.TimeSelector ??= item => item.Group.GetValue().MaxDuration));
            ClickedButton.Text = OriginalButtonText;
            Owner.RemoveFolderButton.Enabled = true;
            Owner.AddFolderButton.Enabled = true;
            Owner.BrowseButton.Enabled = true;
            // Only the bar is reset here; the status text keeps the last report.
            Owner.ScanProgress.Value = 0;
            // Only this scan's own source is cleared.
            if (Owner.scanCancellation != null && Owner.scanCancellation.Token == CancelToken)
            {
                Owner.scanCancellation = null;
            }
        }
    }

    /// <summary>
    /// Each read wraps ResultsList anew; the list itself holds the rows and the selection.
    /// </summary>
    private TypedObjectListView<DuplicateItem> TypedResults => new TypedObjectListView<DuplicateItem>(ResultsList);

    private string FilePatterns => PatternTextBox.Text;

    /// <summary>
    /// With no row selected, SelectedObject is null, so callers test the selection count first.
    /// </summary>
    private HashGroup<FileInfoItem> GetSelectedGroup() => TypedResults.SelectedObject.Group;

    private List<HashGroup<FileInfoItem>> GetSelectedGroups() => TypedResults.SelectedObjects.Select(item => item.Group).ToList();

    /// <summary>
    /// The viewer shows replays of one level: replays of different levels conflict.
    /// </summary>
    private bool HasConflicts(List<FileInfoItem> entries) => entries.Any(entry => !Formatter.SameName(entry.FileName, entries[0].FileName));

    /// <summary>
    /// The tooltip shows the row's full path, whichever column the mouse is over.
    /// </summary>
    private string GetCellToolTip(OLVColumn column, DuplicateItem item) => item.Path;

    /// <summary>
    /// A dialog on the selected rows; with none selected it says so, as showing them does.
    /// </summary>
    private void ShowDialogOnSelection(Func<Form> create)
    {
        // With nothing selected, an error is shown and create is never called, so no dialog is
        // built.
        if (ResultsList.SelectedObjects.Count <= 0)
        {
            ListViewSetup.ShowMessage(Strings.Get(1873307586), Strings.Get(1873283907), MessageBoxIcon.Error);
            return;
        }
        // The dialog is disposed once it closes, since ShowDialog does not dispose a form.
        using (Form dialog = create())
        {
            dialog.ShowDialog(this);
        }
    }

    /// <summary>
    /// Lists the rows again, after a dialog changed them.
    /// </summary>
    internal void RefreshRows() => ResultsList.SetObjects(ResultsList.Items.Cast<ListViewItem>().Select(row => row.Tag).ToList());

    /// <summary>
    /// Shows the main form first, then waits until it reports ready before handing over the
    /// selection; the wait cursor stays on meanwhile.
    /// </summary>
    private async Task OpenSelectedAsync(SelectionRequest selected)
    {
        Cursor = Cursors.WaitCursor;
        mainForm.GetOrCreate().Show();
        await mainForm.GetOrCreate().WaitUntilReadyAsync();
        mainForm.GetOrCreate().ShowSelection(selected);
        Cursor = Cursors.Default;
    }

    /// <summary>
    /// Special entries open their internal level at once. Other entries must exist on disk, and
    /// then the first level file with the same name is opened.
    /// </summary>
    private async void OpenMenuItemClick(object sender, EventArgs e)
    {
        FileNameCapture capture = new FileNameCapture();
        if (ResultsList.SelectedObjects.Count <= 0)
        {
            ListViewSetup.ShowMessage(Strings.Get(1873307549), Strings.Get(1873283907), MessageBoxIcon.Error);
            return;
        }
        HashGroup<FileInfoItem> group = GetSelectedGroup();
        if (group.GetValue().IsSpecial)
        {
            await OpenSelectedAsync(new SelectionRequest(group.GetValue().GetInternalLevel(), null));
            return;
        }
        capture.FileName = group.GetValue().FileName;
        if (!group.GetValue().Exists())
        {
            ListViewSetup.ShowMessage(Strings.Get(1873307554), Strings.Get(1873283907), MessageBoxIcon.Error);
            return;
        }
        // FirstOrDefault returns null when no level file matches, and the check below then does
        // nothing and shows no message.
        string match = AppState.LevelFiles().FirstOrDefault(new Func<string, bool>(capture.Matches));
        if (match != null)
        {
            await OpenSelectedAsync(mainForm.GetOrCreate().CreateSelection(match));
        }
    }

    /// <summary>
    /// Shared by the three buttons. Scan applies all filters and the duplicates setting, while the
    /// two find buttons reset the criteria and look for mismatched or missing levels over every
    /// replay.
    /// </summary>
    private async void ScanButtonClick(object sender, EventArgs e)
    {
        ScanContext context = new ScanContext();
        context.Owner = this;
        // A second click while a scan runs cancels it and returns without starting a new one; the
        // running handler sees the cancellation and calls Finish, which clears scanCancellation.
        if (scanCancellation != null)
        {
            scanCancellation.Cancel();
            return;
        }
        // The level name pattern, compiled below with case ignored.
        string results = RegexTextBox.Text;
        context.SelectedFolders = new List<string>();
        // The sender is the clicked button; its text is replaced during the scan and restored by
        // Finish.
        context.ClickedButton = (Button)sender;
        if (context.ClickedButton.Equals(StartButton))
        {
            // State 2 of the tri-state control skips the hashing pass below; state 0 keeps the
            // repeated files.
            context.SkipHashing = duplicatesFilter.State == 2;
            context.KeepRepeated = duplicatesFilter.State == 0;
        }
        else
        {
            // The two find buttons always skip hashing and never keep the repeated files.
            context.SkipHashing = true;
            context.KeepRepeated = false;
        }
        bool findMismatched = context.ClickedButton.Equals(FindMismatchedButton);
        bool findMissing = context.ClickedButton.Equals(FindMissingButton);
        // When Guard.CanScan refuses, an error is shown and nothing else changes.
        if (!Guard.CanScan())
        {
            ListViewSetup.ShowMessage(Strings.Get(1873307208), Strings.Get(1873283907), MessageBoxIcon.Error);
            return;
        }
        // The range boxes are read into twelve ranges, which go into the criteria's two range sets
        // below.
        Range<int> xorRange = Range<int>.FromBoxes(XorMinBox, XorMaxBox);
        Range<int> onRange = Range<int>.FromBoxes(OnMinBox, OnMaxBox);
        Range<int> orRange = Range<int>.FromBoxes(OrMinBox, OrMaxBox);
        Range<int> addRange = Range<int>.FromBoxes(AddMinBox, AddMaxBox);
        Range<int> andRange = Range<int>.FromBoxes(AndMinBox, AndMaxBox);
        Range<int> hashOffsetRange = Range<int>.FromBoxes(HashOffsetMinBox, HashOffsetMaxBox);
        Range<int> range4 = Range<int>.FromBoxes(Range4MinBox, Range4MaxBox);
        Range<int> span3 = Range<int>.FromBoxes(Span3MinBox, Span3MaxBox);
        Range<int> range3 = Range<int>.FromBoxes(Range3MinBox, Range3MaxBox);
        Range<int> span2 = Range<int>.FromBoxes(Span2MinBox, Span2MaxBox);
        Range<int> range2 = Range<int>.FromBoxes(Range2MinBox, Range2MaxBox);
        Range<int> span1 = Range<int>.FromBoxes(Span1MinBox, Span1MaxBox);
        Range<double> timeRange;
        try
        {
            // Invalid time bounds throw; the error message is shown and no scan starts.
            timeRange = PatternHolder.ParseRange(MinTimeBox.Text, MaxTimeBox.Text);
        }
        catch (Exception)
        {
            ListViewSetup.ShowMessage(Strings.Get(1873307277), Strings.Get(1873283907), MessageBoxIcon.Error);
            return;
        }
        // Kilobytes to bytes with long arithmetic, so 3000 becomes 3,072,000.
        Range<long> FileSizeBounds = new Range<long>((long)MinFileSizeBox.GetValue() * 1024, (long)MaxFileSizeBox.GetValue() * 1024);
        Regex RegularExpression;
        try
        {
            RegularExpression = new Regex(results, RegexOptions.IgnoreCase);
        }
        catch (Exception)
        {
            // An invalid pattern falls back to an empty Regex, which matches every name, so the
            // level name filter is dropped instead of the scan.
            RegularExpression = new Regex(string.Empty);
        }
        // The tri-state filters give their modes through FilterRanges.ModeFrom. MismatchMode and
        // LevelExistsMode start as Any, and only the find buttons narrow them.
        context.Criteria = new ScanCriteria
        {
            InternalLevelMode = FilterRanges.ModeFrom(internalLevelFilter),
            CompareMode = FilterRanges.ModeFrom(finishedFilter),
            DateRange = new Range<DateTime>(fromDatePicker.Value, toDatePicker.Value),
            TwoPlayerMode = FilterRanges.ModeFrom(twoPlayerFilter),
            MismatchMode = CompareMode.Any,
            LevelExistsMode = CompareMode.Any,
            Pattern = RegularExpression,
            OldFormatMode = FilterRanges.ModeFrom(oldFormatFilter),
            SizeRange = FileSizeBounds,
            TimeRange = timeRange,
            PrimaryRanges = new ScanCriteria.RangeSet
            {
                Range1 = xorRange,
                Range2 = andRange,
                Range3 = range2,
                Range4 = range3,
                Range5 = range4,
                Range6 = orRange
            },
            SecondaryRanges = new ScanCriteria.RangeSet
            {
                Range1 = onRange,
                Range2 = hashOffsetRange,
                Range3 = span1,
                Range4 = span2,
                Range5 = span3,
                Range6 = addRange
            }
        };
        if (findMismatched)
        {
            // Reset runs before the mode is set, so the mode set next is not undone by it.
            context.Criteria.Reset();
            context.Criteria.MismatchMode = CompareMode.Match;
        }
        if (findMissing)
        {
            context.Criteria.Reset();
            context.Criteria.LevelExistsMode = CompareMode.None;
        }
        // Globs are case-sensitive on Linux, so the replay pattern is matched ignoring case.
        string[] files = PatternHolder.Filter(Directory.GetFiles(AppState.session.Paths.ScanFolder, "*", AppState.session.Settings.SearchOption), Strings.Get(1873298440)).ToArray();
        // The find buttons read every replay; Scan also applies the file name patterns.
        context.FilePaths = (findMismatched || findMissing) ? files.ToList() : PatternHolder.Filter(files, FilePatterns).ToList();
        // Old rows are removed before the scan starts, so the list stays empty until Finish.
        ResultsList.ClearObjects();
        context.OriginalButtonText = context.ClickedButton.Text;
        // A new source marks a scan as running until Finish clears it; the controls below are
        // disabled meanwhile.
        scanCancellation = new CancellationTokenSource();
        RemoveFolderButton.Enabled = false;
        AddFolderButton.Enabled = false;
        BrowseButton.Enabled = false;
        context.ClickedButton.Text = Strings.Get(1873289604);
        context.Duplicates = new List<DuplicateItem>();
        // In the first pass the bar counts files.
        ScanProgress.Maximum = context.FilePaths.Count;
        context.GroupsByHash = new Dictionary<string, List<DuplicateItem>>();
        context.CancelToken = scanCancellation.Token;
        // Built here on the UI thread, so ReportProgress runs on that thread.
        context.Progress = new Progress<(int, int, int, int)>(context.ReportProgress);
        context.ProcessedCount = 0;
        try
        {
            await Task.Run(context.ScanFiles, context.CancelToken);
        }
        catch (OperationCanceledException)
        {
            // A cancellation while reading still lists the replays accepted so far.
            context.Finish();
            return;
        }
        // Hashing runs only when it is not skipped; progress restarts counting
        // groups instead of files.
        if (!context.SkipHashing)
        {
            ScanProgress.Maximum = context.GroupsByHash.Count;
            context.ProcessedCount = 0;
            try
            {
                // A cancellation while hashing is swallowed and falls through to Finish, which
                // lists the levels already hashed.
                await Task.Run(context.HashFiles, context.CancelToken);
            }
            catch (OperationCanceledException)
            {
            }
        }
        context.Finish();
    }

    /// <summary>
    /// Also runs on ItemActivate, where an empty selection returns without a message; from the menu
    /// it shows an error.
    /// </summary>
    private async void ShowGroupsClick(object sender, EventArgs e)
    {
        if (ResultsList.SelectedObjects.Count <= 0)
        {
            if (!sender.Equals(ResultsList))
            {
                ListViewSetup.ShowMessage(Strings.Get(1873307586), Strings.Get(1873283907), MessageBoxIcon.Error);
            }
            return;
        }
        List<HashGroup<FileInfoItem>> groups = GetSelectedGroups();
        // All selected rows must share the first row's file name; otherwise an error is shown and
        // the viewer is not opened.
        if (HasConflicts(groups.Select(LinqDelegateCache.FirstEntry ?? (LinqDelegateCache.FirstEntry = new Func<HashGroup<FileInfoItem>, FileInfoItem>(LinqDelegateCache.Instance.SelectFirstEntry))).ToList()))
        {
            ListViewSetup.ShowMessage(Strings.Get(1873307617), Strings.Get(1873283907), MessageBoxIcon.Error);
            return;
        }
        // Only the first group's file is checked for existence.
        if (!groups[0].GetValue().Exists())
        {
            ListViewSetup.ShowMessage(Strings.Get(1873307157), Strings.Get(1873283907), MessageBoxIcon.Error);
            return;
        }
        Cursor = Cursors.WaitCursor;
        // The viewer is shown, awaited until it is prepared, then given the groups; the wait
        // cursor covers that time.
        secondaryForm.GetOrCreate().Show();
        await secondaryForm.GetOrCreate().PrepareAsync();
        secondaryForm.GetOrCreate().LoadGroups(groups);
        Cursor = Cursors.Default;
    }
}
