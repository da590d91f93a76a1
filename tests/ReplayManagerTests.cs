using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;

/// <summary>
/// Replay manager tests over temporary replay and level folders. Replays are built by a FormatTests
/// instance.
/// </summary>
public sealed class ReplayManagerTests : IDisposable
{
    private readonly FormatTests files = new FormatTests();

    private readonly string replays = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    private readonly string levels = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    public void Dispose()
    {
        files.Dispose();
        Directory.Delete(replays, true);
        Directory.Delete(levels, true);
    }

    // The scan takes only files named as the hidden replay pattern's placeholder, so each stands in its own folder.
    private string Put(string replay, string folder)
    {
        string path = Path.Combine(Directory.CreateDirectory(Path.Combine(replays, folder)).FullName, Strings.Get(1873298440));
        File.Move(replay, path);
        return path;
    }

    /// <summary>
    /// The form is shown here, and the caller closes it.
    /// </summary>
    private DuplicateFileForm Manager()
    {
        AppState.session = new AppSettings();
        AppState.session.general.DefaultPath = levels;
        AppState.session.general.DefaultFolder = replays;
        AppState.session.replayManager.FolderOption = SearchOption.AllDirectories;
        var form = new DuplicateFileForm();
        form.Show();
        return form;
    }

    private static ObjectListView List(Form form) => form.Controls.OfType<ObjectListView>().Single();

    private static string[] Scan(DuplicateFileForm form, Button button)
    {
        string caption = button.Text;
        button.PerformClick();
        EditorStartTests.PumpUntil(() => button.Text == caption);
        return Rows(form);
    }

    private static string[] Rows(Form form) => List(form).Items.Cast<ListViewItem>().Select(row => ((DuplicateItem)row.Tag).Path).ToArray();

    /// <summary>
    /// Controls are found depth first in their order in the form, which the ElementAt indices
    /// depend on.
    /// </summary>
    private static IEnumerable<T> All<T>(Control control) => control.Controls.Cast<Control>().SelectMany(child => child is T found ? new[] { found } : All<T>(child));

    /// <summary>
    /// The list fills when the next dialog shows, and that dialog is closed at once.
    /// </summary>
    private static List<string> CloseNextMessage()
    {
        var captions = new List<string>();
        EditorStartTests.OnNextDialog(box =>
        {
            captions.Add(box.Text);
            box.Close();
        });
        return captions;
    }

    /// <summary>
    /// Rows not named are deselected, so earlier selections do not carry over.
    /// </summary>
    private static void Select(Form form, string[] paths)
    {
        foreach (ListViewItem row in List(form).Items)
        {
            row.Selected = paths.Contains(((DuplicateItem)row.Tag).Path);
        }
    }

    [Fact]
    public void ScanListsTheReplaysInsideEachFilterAtItsBoundsAndSkipsACorruptFile()
    {
        FormatTests.Level(42).Save(Path.Combine(levels, "LVTEST"));
        EditorStartTests.OnUiThread(() =>
        {
            var form = Manager();
            // An empty folder lists no rows.
            Assert.Empty(Scan(form, form.StartButton));

            string mismatched = Put(files.Replay("lvtest", 43, false), "a");
            string single = Put(files.Replay("lvtest", 42, false), "b");
            using (var stream = File.OpenWrite(single))
            {
                // At 2048 bytes this replay is 2 in the size boxes. The others are smaller, so min
                // and max of 2 keep it alone and a minimum of 3 drops it.
                stream.SetLength(2048);
            }
            var date = new DateTime(2020, 1, 2, 3, 4, 5);
            File.SetLastWriteTime(single, date);
            string multi = Put(files.Replay("nolevel", 42, true), "c");
            File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(replays, "d")).FullName, Strings.Get(1873298440)), new byte[8]);
            // The 8-byte replay in d is skipped.
            Assert.Equal(new[] { mismatched, single, multi }, Scan(form, form.StartButton));

            // Two seconds is the single-player replays' time.
            form.MinTimeBox.Text = "2";
            form.MaxTimeBox.Text = "0:02";
            Assert.Equal(new[] { mismatched, single }, Scan(form, form.StartButton));
            form.MaxTimeBox.Text = "1.999";
            Assert.Empty(Scan(form, form.StartButton));
            form.MinTimeBox.Text = form.MaxTimeBox.Text = "";

            form.MinFileSizeBox.Text = form.MaxFileSizeBox.Text = "2";
            Assert.Equal(new[] { single }, Scan(form, form.StartButton));
            form.MinFileSizeBox.Text = "3";
            Assert.Empty(Scan(form, form.StartButton));
            form.MinFileSizeBox.Text = "0";
            form.MaxFileSizeBox.Text = "3000000";

            var dates = All<DateTimePicker>(form).ToList();
            // Both pickers at the write time keep the file. A maximum one second earlier drops it.
            dates[0].Value = dates[1].Value = date;
            Assert.Equal(new[] { single }, Scan(form, form.StartButton));
            dates[1].Value = date.AddSeconds(-1);
            Assert.Empty(Scan(form, form.StartButton));
            dates[1].Value = DateTimePicker.MaximumDateTime;

            // "^NOLEV" keeps the "nolevel" replay, so case does not count here.
            form.RegexTextBox.Text = "^NOLEV";
            Assert.Equal(new[] { multi }, Scan(form, form.StartButton));
            form.RegexTextBox.Text = "";
            form.PatternTextBox.Text = "x*";
            Assert.Empty(Scan(form, form.StartButton));
            form.PatternTextBox.Text = "";

            // The tri-states, in order: internal level, finished, two players, old level format, duplicates.
            All<FilterControl>(form).ElementAt(2).yesOption.Checked = true;
            Assert.Equal(new[] { multi }, Scan(form, form.StartButton));
            All<FilterControl>(form).ElementAt(2).noOption.Checked = true;
            Assert.Equal(new[] { mismatched, single }, Scan(form, form.StartButton));

            // The presets drop every filter set above.
            Assert.Equal(new[] { mismatched }, Scan(form, form.FindMismatchedButton));
            Assert.Equal(new[] { multi }, Scan(form, form.FindMissingButton));
            form.Close();
        });
    }

    [Fact]
    public void DuplicatePassKeepsTheFilesWhoseContentsRepeatOrTheOthers()
    {
        string first = Put(files.Replay("lvtest", 42, false), "a");
        string copy = Put(files.Replay("lvtest", 42, false), "b");
        string other = Put(files.Replay("lvtest", 43, false), "c");
        string unique = Put(files.Replay("nolevel", 42, false), "d");
        EditorStartTests.OnUiThread(() =>
        {
            var form = Manager();
            All<FilterControl>(form).Last().yesOption.Checked = true;
            // Scan order is not fixed, so paths are sorted. first and copy are built alike and
            // repeat each other's bytes.
            Assert.Equal(new[] { first, copy }, Scan(form, form.StartButton).OrderBy(path => path));
            All<FilterControl>(form).Last().noOption.Checked = true;
            Assert.Equal(new[] { other, unique }, Scan(form, form.StartButton).OrderBy(path => path));
            form.Close();
        });
    }

    [Fact]
    public void SecondClickCancelsKeepingWhatWasFoundAndTheNextScansAnew()
    {
        string first = Put(files.Replay("lvtest", 42, false), ".");
        // The scan waits on this pipe until the test writes to it; the last replay lies past it.
        string pipe = Path.Combine(Directory.CreateDirectory(Path.Combine(replays, "a")).FullName, Strings.Get(1873298440));
        // The pipe lies in a, between the top-level replay and the one in a/b.
        System.Diagnostics.Process.Start("mkfifo", pipe).WaitForExit();
        string last = Put(files.Replay("lvtest", 42, true), "a/b");
        // Another process writes it: Mono's own share check would race the reading thread.
        System.Action release = () => System.Diagnostics.Process.Start("sh", $"-c \"head -c 8 /dev/zero > '{pipe}'\"");
        EditorStartTests.OnUiThread(() =>
        {
            var form = Manager();
            string caption = form.StartButton.Text;
            form.StartButton.PerformClick();
            EditorStartTests.PumpUntil(() => form.ScanProgress.Value == 1);
            form.StartButton.PerformClick();
            release();
            EditorStartTests.PumpUntil(() => form.StartButton.Text == caption);
            // The cancelled scan keeps only the replay read before the pipe.
            Assert.Equal(new[] { first }, Rows(form));

            form.StartButton.PerformClick();
            release();
            EditorStartTests.PumpUntil(() => form.StartButton.Text == caption);
            // The next scan replaces the rows. The 8 zero bytes make the pipe a skipped file, and
            // the replay in a/b is listed.
            Assert.Equal(new[] { first, last }, Rows(form));
            form.Close();
        });
    }

    [Fact]
    public void OpeningAReplaysLevelReachesTheEditorAndAMissingLevelIsReported()
    {
        FormatTests.Level(42).Save(Path.Combine(levels, "LVTEST"));
        Put(files.Replay("lvtest", 42, false), "a");
        Put(files.Replay("nolevel", 42, true), "b");
        EditorStartTests.OnUiThread(() =>
        {
            var form = Manager();
            Scan(form, form.StartButton);
            List(form).Items[0].Selected = true;
            form.ResultsContextMenu.Items[0].PerformClick();
            // The editor is recognised by the level id of 42 once its title is set.
            EditorStartTests.PumpUntil(() => Application.OpenForms.OfType<MainForm>().Any(editor => editor.Text.Length > 0 && editor.CurrentLevel.Id == 42));

            var captions = CloseNextMessage();
            List(form).Items[0].Selected = false;
            List(form).Items[1].Selected = true;
            // The replay of a level that is not there shows the message instead of an editor.
            form.ResultsContextMenu.Items[0].PerformClick();
            Assert.Equal(new[] { Strings.Get(1873283907) }, captions);
            Application.OpenForms.Cast<Form>().ToList().ForEach(open => open.Close());
        });
    }

    [Fact]
    public void RowDialogsRenameTheSelectedReplaysAndKeepEachReplaysPickedPlayers()
    {
        Put(files.Replay("lvtest", 42, false), "a");
        string multi = Put(files.Replay("lvtest", 42, true), "b");
        // Replacing the first four characters of the placeholder name with x gives the expected
        // new name.
        string renamed = Path.Combine(Path.GetDirectoryName(multi), "x" + Strings.Get(1873298440).Substring(4));
        EditorStartTests.OnUiThread(() =>
        {
            var form = Manager();
            Scan(form, form.StartButton);
            List(form).Items[1].Selected = true;
            string count = null;
            EditorStartTests.OnNextDialog(shown =>
            {
                var editor = (ListEditorForm)shown;
                count = editor.CountLabel.Text;
                editor.findBox.Text = Strings.Get(1873298440).Substring(0, 4);
                editor.replacementBox.Text = "x";
                editor.OkButton.PerformClick();
            });
            form.ResultsContextMenu.Items[2].PerformClick();
            // The count label shows only the selected row.
            Assert.Equal("1", count);
            Assert.True(File.Exists(renamed));
            Assert.Equal(renamed, Rows(form)[1]);
            Assert.Equal(Path.GetFileName(renamed), List(form).Items[1].Text);

            List(form).Items[0].Selected = List(form).Items[1].Selected = true;
            var parts = new List<string>();
            EditorStartTests.OnNextDialog(shown =>
            {
                var picker = (PalettePicker)shown;
                picker.FileList.SelectedIndex = 1;
                picker.PartList.SetItemChecked(1, true);
                picker.FileList.SelectedIndex = 0;
                // File 1 has its part 1 checked, then file 0 is viewed. It shows a count of 1 and
                // no checked parts ("10"). Back on file 1, it shows 2 parts with index 1 still
                // checked ("21").
                parts.Add(picker.PartCountLabel.Text + picker.PartList.CheckedItems.Count);
                picker.FileList.SelectedIndex = 1;
                parts.Add(picker.PartCountLabel.Text + string.Join(",", picker.PartList.CheckedIndices.Cast<int>()));
                picker.ApplyButton.PerformClick();
            });
            form.ResultsContextMenu.Items[3].PerformClick();
            Assert.Equal(new[] { "10", "21" }, parts);
            form.Close();
        });
    }

    [Fact]
    public void ShowingReplaysOfOneLevelReachesTheViewerAndOfTwoLevelsIsRefused()
    {
        FormatTests.Level(42).Save(Path.Combine(levels, "LVTEST"));
        string[] oneLevel = { Put(files.Replay("lvtest", 42, false), "a"), Put(files.Replay("lvtest", 42, true), "b") };
        string[] twoLevels = { oneLevel[0], Put(files.Replay("nolevel", 42, true), "c") };
        EditorStartTests.OnUiThread(() =>
        {
            var form = Manager();
            Scan(form, form.StartButton);
            var captions = CloseNextMessage();
            Select(form, twoLevels);
            // The replays are of two levels, so the message is shown and no viewer opens.
            form.ResultsContextMenu.Items[1].PerformClick();
            Assert.Equal(new[] { Strings.Get(1873283907) }, captions);
            Assert.Empty(Application.OpenForms.OfType<ViewerForm>());

            Select(form, oneLevel);
            form.ResultsContextMenu.Items[1].PerformClick();
            // Two replays of one level open one viewer listing both.
            EditorStartTests.PumpUntil(() => Application.OpenForms.OfType<ViewerForm>().Any(viewer => viewer.selectionListBox.Items.Count == 2));
            Application.OpenForms.Cast<Form>().ToList().ForEach(open => open.Close());
        });
    }
}
