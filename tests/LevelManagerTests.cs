/*
 * Runs SearchForm over a temporary levels folder and a temporary replays folder, which are set as
 * the session's default paths with subfolder search on, and reads the hits from the results list
 * once the search button's caption is back to its idle text. Every level or replay is saved in a
 * folder of its own under one fixed file name, so hits differ only by folder. Private fields of
 * the form and of SearchCriteria are reached by reflection, so renaming them breaks these tests.
 * The last test calls SearchCriteria.Matches directly and checks that each range keeps the level
 * at its exact value and drops it just beyond.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

public sealed class LevelManagerTests : IDisposable
{
    private readonly FormatTests format = new FormatTests();

    private readonly string levels = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    private readonly string replays = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    /// <summary>
    /// Deletes the FormatTests folder and both search folders, with everything in them.
    /// </summary>
    public void Dispose()
    {
        format.Dispose();
        Directory.Delete(levels, true);
        Directory.Delete(replays, true);
    }

    // Each file in a folder of its own, named as the hidden file patterns' placeholders.
    private string LevelFile(string folder) => Path.Combine(Directory.CreateDirectory(Path.Combine(levels, folder)).FullName, Strings.Get(1873284976));

    /// <summary>
    /// Pads Level(7) with unit triangles up to the count given. A count below 2 leaves its two
    /// polygons as they are.
    /// </summary>
    private static Entry Level(int polygons)
    {
        var level = FormatTests.Level(7);
        while (level.Polygons.Count < polygons)
        {
            level.Polygons.Add(new Region(new List<Bounds> { new Bounds(0, 0), new Bounds(1, 0), new Bounds(1, 1) }));
        }
        return level;
    }

    /// <summary>
    /// The level argument decides which level file the replay points to. The replay is then moved
    /// into its own folder under a fixed name.
    /// </summary>
    private void Replay(string folder, string level) =>
        File.Move(format.Replay(level, 7, false), Path.Combine(Directory.CreateDirectory(Path.Combine(replays, folder)).FullName, Strings.Get(1873298440)));

    /// <summary>
    /// If a field is renamed, GetField returns null and the call throws before the test can act.
    /// </summary>
    private static T Field<T>(SearchForm form, string name) => (T)typeof(SearchForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>
    /// Both search options are set to AllDirectories so the per-folder files are found. The form is
    /// disposed when the body returns.
    /// </summary>
    private void WithForm(Action<SearchForm> body) => EditorStartTests.OnUiThread(() =>
    {
        AppState.session = new AppSettings();
        AppState.session.general.DefaultPath = levels;
        AppState.session.general.DefaultFolder = replays;
        AppState.session.levelManager.SubfolderOption = SearchOption.AllDirectories;
        AppState.session.levelManager.FolderOption = SearchOption.AllDirectories;
        using (var form = new SearchForm())
        {
            form.Show();
            body(form);
        }
    });

    /// <summary>
    /// Each list item carries its SearchHit in Tag, which gives the path of the file that matched.
    /// </summary>
    private static List<string> Hits(SearchForm form) => form.ResultsList.Items.Cast<ListViewItem>().Select(item => ((SearchHit)item.Tag).GetFile()).ToList();

    private static List<string> Search(SearchForm form)
    {
        // The caption changes while a search runs and is restored when it ends, so waiting for it
        // to match again waits for the end of the search.
        string caption = form.SearchButton.Text;
        form.SearchButton.PerformClick();
        EditorStartTests.PumpUntil(() => form.SearchButton.Text == caption);
        return Hits(form);
    }

    [Fact]
    public void SearchKeepsTheLevelsWithinThePolygonRange()
    {
        Level(2).Save(LevelFile("a"));
        Level(4).Save(LevelFile("b"));
        WithForm(form =>
        {
            // With 2 and 4 polygons, a minimum of 3 in minBox1 leaves only b.
            Field<ParsedDoubleSetting>(form, "minBox1").Text = "3";
            // A size bound above 2 GB keeps every file.
            form.MaxSizeBox.Text = "3000000";
            Assert.Equal(new[] { LevelFile("b") }, Search(form));
        });
    }

    [Fact]
    public void HasReplaysKeepsOnlyLevelsWithAReplay()
    {
        Level(2).Save(LevelFile("a"));
        // A replay of some other level does not count as a replay of a.
        Replay("x", "other");
        WithForm(form =>
        {
            Field<FilterControl>(form, "compareFilter").yesOption.Checked = true;
            Assert.Empty(Search(form));
            // This replay points to the fixed level name, so it now belongs to a.
            Replay("y", Strings.Get(1873284976));
            Assert.Equal(new[] { LevelFile("a") }, Search(form));
            Field<FilterControl>(form, "compareFilter").noOption.Checked = true;
            // The "no" option keeps only levels without a replay, and a now has one.
            Assert.Empty(Search(form));
        });
    }

    [Fact]
    public void SecondClickCancelsAndKeepsTheHitsFoundSoFar()
    {
        // The second level is a pipe: reading it waits until the test writes to it.
        Level(2).Save(LevelFile(""));
        string pipe = LevelFile("f");
        System.Diagnostics.Process.Start("mkfifo", pipe).WaitForExit();
        Level(2).Save(LevelFile(Path.Combine("f", "z")));
        WithForm(form =>
        {
            string caption = form.SearchButton.Text;
            form.SearchButton.PerformClick();
            // Two of three shows the first file is done and the reading thread is blocked on the
            // pipe.
            EditorStartTests.PumpUntil(() => form.ProgressBar.Maximum == 3 && form.ProgressBar.Value == 2);
            form.SearchButton.PerformClick();
            // Another process opens it: Mono's own share check would race the reading thread.
            System.Diagnostics.Process.Start("sh", $"-c \": > '{pipe}'\"").WaitForExit();
            // Writing to the pipe lets the blocked read finish, so the cancelled search can end.
            EditorStartTests.PumpUntil(() => form.SearchButton.Text == caption);
            // The level under f/z was never reached, and the hit found before the cancel is kept.
            Assert.Equal(new[] { LevelFile("") }, Hits(form));
        });
    }

    [Fact]
    public void OpeningAHitShowsItsLevelInTheEditor()
    {
        Level(3).Save(LevelFile("a"));
        WithForm(form =>
        {
            Search(form);
            form.ResultsList.Items[0].Selected = true;
            Field<ToolStripMenuItem>(form, "resultsMenuItem1").PerformClick();
            // Waits for an editor that shows the hit's three polygons.
            EditorStartTests.PumpUntil(() => Application.OpenForms.OfType<MainForm>().Any(editor => editor.CurrentLevel.Polygons.Count == 3));
            Application.OpenForms.OfType<MainForm>().Single().Close();
        });
    }

    [Fact]
    public void ShowingAHitsReplaysOpensThemInTheViewer()
    {
        Level(2).Save(LevelFile("a"));
        WithForm(form =>
        {
            // With nothing selected, or a level without replays, no viewer shows or keeps the program running.
            int OpenWindows() => (int)typeof(WindowContext).GetField("openWindows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Startup.Windows());
            // Startup's window count is read by reflection, so the test can check that no window
            // was registered.
            int open = OpenWindows();
            // Clicked first with nothing selected, then again with a level selected that has no
            // replays.
            Field<ToolStripMenuItem>(form, "resultsMenuItem2").PerformClick();
            Search(form);
            form.ResultsList.Items[0].Selected = true;
            Field<ToolStripMenuItem>(form, "resultsMenuItem2").PerformClick();
            Application.DoEvents();
            Assert.Empty(Application.OpenForms.OfType<ViewerForm>());
            Assert.Equal(open, OpenWindows());

            // A replay that points to the level's file name, so the next search gives a hit that
            // has a replay.
            Replay("x", Strings.Get(1873284976));
            Search(form);
            form.ResultsList.Items[0].Selected = true;
            Field<ToolStripMenuItem>(form, "resultsMenuItem2").PerformClick();
            EditorStartTests.PumpUntil(() => Application.OpenForms.OfType<ViewerForm>().Any(viewer => viewer.selectionListBox.Items.Count == 1));
            var shown = Application.OpenForms.OfType<ViewerForm>().Single();
            // The viewer lists the replay under its fixed file name.
            Assert.Equal(Strings.Get(1873298440), shown.selectionListBox.Items[0]);
            shown.Close();
        });
    }

    [Fact]
    public void InvalidPatternShowsItsMessageAndDoesNotSearch()
    {
        Level(2).Save(LevelFile("a"));
        WithForm(form =>
        {
            string shown = null;
            EditorStartTests.OnNextDialog(box =>
            {
                shown = box.Text;
                box.Close();
            });
            Field<TextBox>(form, "patternBox3").Text = "(";
            // The refused pattern stops the search, so there are no hits, and its message is
            // shown.
            Assert.Empty(Search(form));
            EditorStartTests.PumpUntil(() => shown != null);
            Assert.Equal(Strings.Get(1873283907), shown);

            // So does a number that does not parse, and the next search runs.
            Field<TextBox>(form, "patternBox3").Text = "";
            shown = null;
            EditorStartTests.OnNextDialog(box =>
            {
                shown = box.Text;
                box.Close();
            });
            // A size that does not parse is refused in the same way.
            form.MaxSizeBox.Text = "x";
            Assert.Empty(Search(form));
            EditorStartTests.PumpUntil(() => shown != null);
            form.MaxSizeBox.Text = "10";
            // The next search runs, and a limit of 10 is large enough to keep the saved level.
            Assert.Single(Search(form));
        });
    }

    [Fact]
    public void CorruptLevelsAndReplaysAreSkipped()
    {
        Level(2).Save(LevelFile("a"));
        Level(2).Save(LevelFile("b"));
        // Level b is cut to 200 bytes and level c is only 3 bytes, so neither can be read.
        File.WriteAllBytes(LevelFile("b"), File.ReadAllBytes(LevelFile("b")).Take(200).ToArray());
        File.WriteAllBytes(LevelFile("c"), new byte[3]);
        // The replay in x uses the fixed level file name, so every folder's level has a replay.
        // Levels b and c therefore drop out only because they cannot be read, and the 10-byte
        // replay in y is skipped without stopping the search.
        Replay("x", Strings.Get(1873284976));
        File.WriteAllBytes(Path.Combine(Directory.CreateDirectory(Path.Combine(replays, "y")).FullName, Strings.Get(1873298440)), new byte[10]);
        WithForm(form =>
        {
            Field<FilterControl>(form, "compareFilter").yesOption.Checked = true;
            Assert.Equal(new[] { LevelFile("a") }, Search(form));
        });
    }

    [Fact]
    public void EachRangeKeepsItsBoundariesAndDropsWhatLiesBeyond()
    {
        string file = LevelFile("a");
        Level(2).Save(file);
        var level = Entry.Load(file);
        var info = new FileInfo(file);
        // Default criteria keep the level.
        Assert.True(new SearchCriteria().Matches(file, level, false));

        // Polygons, vertices, grass polygons and vertices, ground polygons and vertices, pictures,
        // objects, killers, flowers, apples.
        var counts = new[] { 2, 7, 1, 3, 1, 4, 1, 3, 0, 1, 1 };
        for (int i = 0; i < counts.Length; i++)
        {
            var metric = typeof(SearchCriteria).GetField("Metric" + (i + 1).ToString("00"), BindingFlags.NonPublic | BindingFlags.Instance);
            bool Keeps(int min, int max)
            {
                var criteria = new SearchCriteria();
                metric.SetValue(criteria, new Range<int>(min, max));
                return criteria.Matches(file, level, false);
            }
            // For each count, a range at the exact value keeps the level, and ranges that start
            // one above it or end one below it drop it.
            Assert.Equal(new[] { true, false, false }, new[] { Keeps(counts[i], counts[i]), Keeps(counts[i] + 1, 10000), Keeps(-1, counts[i] - 1) });
        }
        bool KeepsWith(Action<SearchCriteria> set)
        {
            var criteria = new SearchCriteria();
            set(criteria);
            return criteria.Matches(file, level, false);
        }
        Assert.Equal(new[] { true, false, true, false, true, false, true, false, true, false, true, false },
            new[] {
                KeepsWith(c => c.AppleRangesByKind[MatchKind.EndsWith] = new Range<int>(1, 1)), KeepsWith(c => c.AppleRangesByKind[MatchKind.EndsWith] = new Range<int>(2, 5)),
                KeepsWith(c => c.AppleRangesByKind[MatchKind.Exact] = new Range<int>(0, 0)), KeepsWith(c => c.AppleRangesByKind[MatchKind.Exact] = new Range<int>(1, 5)),
                KeepsWith(c => c.SingleTotalRange = new Range<double>(132.5, 132.5)), KeepsWith(c => c.SingleTotalRange = new Range<double>(0, 132.4)),
                KeepsWith(c => c.MultiTotalRange = new Range<double>(43.21, 43.21)), KeepsWith(c => c.MultiTotalRange = new Range<double>(43.22, 50)),
                KeepsWith(c => c.SizeRange = new Range<long>(info.Length, info.Length)), KeepsWith(c => c.SizeRange = new Range<long>(0, info.Length - 1)),
                KeepsWith(c => c.DateRange = new Range<DateTime>(info.LastWriteTime, info.LastWriteTime)), KeepsWith(c => c.DateRange = new Range<DateTime>(info.LastWriteTime.AddSeconds(1), DateTime.MaxValue)),
            });
        // CompareMode.None keeps the level, while Match drops it here.
        Assert.Equal(new[] { true, false }, new[] { KeepsWith(c => c.CompareMode = CompareMode.None), KeepsWith(c => c.CompareMode = CompareMode.Match) });
    }
}
