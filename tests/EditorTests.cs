/*
 * Drives MainForm through its toolbar buttons, menu items and the current tool's input handler,
 * with each test on its own UI thread from EditorStartTests. Levels are saved into a FormatTests
 * temporary folder that Dispose deletes. OpenEditor resets the session settings so that each test
 * starts from the same state. Tool input is simulated by HandleElement, which sets the position,
 * followed by HandleMouse or HandleKey. Save questions and message boxes are answered through
 * OnNextDialog, which is armed before the call that shows them.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static EditorStartTests;

public sealed class EditorTests : System.IDisposable
{
    /// <summary>
    /// Used only for its temporary folder and LevelPath. Disposing it deletes the folder together
    /// with every level saved there.
    /// </summary>
    private readonly FormatTests files = new FormatTests();

    public void Dispose() => files.Dispose();

    private string SavedLevel(Entry level)
    {
        // Random names keep the several levels of one test apart. LevelPath adds the level file
        // extension.
        string path = files.LevelPath(Path.GetRandomFileName());
        level.Save(path);
        return path;
    }

    private static MainForm OpenEditor(string path, string graphics = null)
    {
        AppState.session = new AppSettings();
        // Tests pass a graphics file path here to make the editor use that file. The rest pass
        // null.
        AppState.session.levelEditor.RenderingSettings.Option3 = graphics;
        var form = new MainForm(path);
        form.Show();
        PumpUntil(() => form.Text.Length > 0);
        return form;
    }

    private static void CloseWithout(MainForm form, DialogResult answer)
    {
        // Armed before Close because the save question shows modally inside Close. Answering No
        // closes without saving.
        OnNextDialog(dialog => dialog.DialogResult = answer);
        form.Close();
        PumpUntil(() => form.IsDisposed);
    }

    /// <summary>
    /// Single throws when no item, or more than one item, has that caption.
    /// </summary>
    private static ToolStripItem Button(ToolStrip bar, string text) => bar.Items.Cast<ToolStripItem>().Single(item => item.Text == text);

    private static void Press(IInputHandler tool, Bounds at, MouseButtons button = MouseButtons.Left)
    {
        // The press itself carries zero coordinates, so the point a tool acts on comes from
        // HandleElement.
        tool.HandleElement(at);
        tool.HandleMouse(new MouseEventArgs(button, 1, 0, 0, 0));
    }

    private static void Key(IInputHandler tool, Keys key) => tool.HandleKey(new KeyEventArgs(key));

    [Fact]
    public void OpensTheFileEditsSavesAndReadsItBack()
    {
        string path = SavedLevel(FormatTests.Level(7));
        OnUiThread(() =>
        {
            var form = OpenEditor(path);
            Assert.Contains(Path.GetFileName(path), form.Text);
            // The editor must hold exactly the vertices that were written to the file.
            Assert.Equal(FormatTests.Level(7).Polygons.SelectMany(r => r.Parts), form.CurrentLevel.Polygons.SelectMany(r => r.Parts));
            // Save stays disabled until the level is changed.
            Assert.False(form.saveMenuItem.Enabled);

            Button(form.EditToolBar, "Add polygon").PerformClick();
            // A click at (50,50) followed by Enter commits a new polygon, so the file should end
            // with three polygons: the two from Level(7) plus this one.
            Press(form.currentTool, new Bounds(50, 50));
            Key(form.currentTool, Keys.Enter);
            Assert.True(form.saveMenuItem.Enabled);
            form.saveMenuItem.PerformClick();
            Assert.False(form.saveMenuItem.Enabled);
            // The file is read back from disk to prove that the save wrote it, not only that the
            // menu item was disabled.
            Assert.Equal(3, Entry.Load(path).Polygons.Count);
            form.Close();
            PumpUntil(() => form.IsDisposed);

            // The next start opens the last file.
            form = new MainForm();
            form.Show();
            PumpUntil(() => form.Text.Length > 0);
            // The session was not reset, so the parameterless constructor reopens the file through
            // the start path that the first close stored.
            Assert.Equal(3, form.CurrentLevel.Polygons.Count);
            form.Close();
        });
    }

    [Fact]
    public void ZoomInThenOutReturnsTheZoom()
    {
        OnUiThread(() =>
        {
            var form = OpenEditor(SavedLevel(FormatTests.Level(1)));
            string zoom = form.ZoomLabel.Text;
            Button(form.ZoomLabel.Owner, "Zoom in").PerformClick();
            // Zoom in is expected to double the value the label shows, and zoom out then gives
            // back the exact label text.
            Assert.Equal(2 * double.Parse(zoom), form.View.GetZoom());
            Button(form.ZoomLabel.Owner, "Zoom out").PerformClick();
            Assert.Equal(zoom, form.ZoomLabel.Text);
            form.Close();
        });
    }

    [Fact]
    public void EachToolCommitsIntoTheLevelAsItSays()
    {
        // Polygons are [0] the rectangle from (0,0) to (10,5), [1] the grass triangle
        // (1,1),(2,1),(2,2), and [2] this rectangle from (8,4) to (20,8).
        var file = FormatTests.Level(1);
        file.Polygons.Add(new Region(new List<Bounds> { new Bounds(8, 4), new Bounds(20, 4), new Bounds(20, 8), new Bounds(8, 8) }));
        string path = SavedLevel(file);
        OnUiThread(() =>
        {
            var form = OpenEditor(path);
            // This is a reference to the loaded level's polygon list, which the tools edit in
            // place. The steps below read it and set it up directly, until Reload replaces the
            // level.
            var level = form.CurrentLevel.Polygons;
            IInputHandler Tool(string caption)
            {
                Button(form.EditToolBar, caption).PerformClick();
                // Clicking a tool button also checks it, which shows that the button became the
                // active tool.
                Assert.True(((ToolStripButton)Button(form.EditToolBar, caption)).Checked);
                return form.currentTool;
            }

            var tool = Tool("Move polygon");
            // The press at (1,1) picks the grass triangle. The expected result moves each vertex 5
            // left and 1 up, so (1,1) becomes (-4,2).
            Press(tool, new Bounds(1, 1));
            tool.HandleElement(new Bounds(6, 2));
            Key(tool, Keys.Left);
            Press(tool, new Bounds(6, 2));
            Assert.Equal(new[] { new Bounds(-4, 2), new Bounds(-3, 2), new Bounds(-3, 3) }, level[1].Parts);

            tool = Tool("Delete vertices");
            // Clicking two corners of the added rectangle deletes them, which leaves (20,8) and
            // (8,8).
            Press(tool, new Bounds(8, 4));
            Press(tool, new Bounds(20, 4));
            Assert.Equal(new[] { new Bounds(20, 8), new Bounds(8, 8) }, level[2].Parts);
            // The two deleted corners are put back in place so the rectangle has four vertices
            // again for the join step.
            level[2].Parts.InsertRange(0, new[] { new Bounds(8, 4), new Bounds(20, 4) });

            tool = Tool("Scale polygon");
            // The press picks the outer rectangle. After one Add step and Enter, its first vertex,
            // which was at x = 0, is expected at -1 to nine decimal places.
            Press(tool, new Bounds(10, 5));
            Key(tool, Keys.Add);
            Key(tool, Keys.Enter);
            Assert.Equal(-1, level[0].Parts[0].X, 9);

            // Picked on the outer polygon: grass over its edge and an island inside it are not joined.
            level[1].Parts.Clear();
            level[1].Parts.AddRange(new[] { new Bounds(-2, 1), new Bounds(0, 1), new Bounds(0, 2) });
            level.Insert(2, new Region(new List<Bounds> { new Bounds(2, 1), new Bounds(3, 1), new Bounds(3, 2) }));
            tool = Tool("Join polygons");
            // The outer polygon is picked through its own first vertex, and the press at the
            // default point then commits.
            Press(tool, level[0].Parts[0]);
            Press(tool, default);
            // Expected result: the grass triangle and the island keep three vertices each, and the
            // outer polygon (4) and the rectangle (4) become one polygon of 8, listed last.
            Assert.Equal(new[] { (3, true), (3, false), (8, false) }, level.Select(r => (r.Parts.Count, r.Grass)));

            tool = Tool("Add polygon");
            // With Add pressed first, a single click at (50,50) gives a four-vertex polygon whose
            // first vertex is (60,50), 10 to the right of the click.
            Key(tool, Keys.Add);
            Press(tool, new Bounds(50, 50));
            Key(tool, Keys.Enter);
            Assert.Equal(new Bounds(60, 50), level.Last().Parts[0]);
            Assert.Equal(4, level.Last().Parts.Count);

            tool = Tool("Add object");
            // The two Tabs and the 3 key are expected to give an apple with animation 3 at the
            // point that is clicked.
            Key(tool, Keys.Tab);
            Key(tool, Keys.Tab);
            Key(tool, Keys.D3);
            Press(tool, new Bounds(7, 7));
            var item = form.CurrentLevel.Objects.Last();
            Assert.Equal((new Bounds(7, 7), LayerMode.Apple, 3), (item.GetPosition(), item.Kind, item.Animation));

            tool = Tool("Reload from file");
            Press(tool, default);
            // Reloading discards every edit above. The polygons match the saved file again and the
            // objects are back to the three from Level(1).
            Assert.Equal(file.Polygons.SelectMany(r => r.Parts), form.CurrentLevel.Polygons.SelectMany(r => r.Parts));
            Assert.Equal(3, form.CurrentLevel.Objects.Count);
            CloseWithout(form, DialogResult.No);
        });
    }

    [Fact]
    public void ACancelledToolLeavesTheLevelUnchanged()
    {
        OnUiThread(() =>
        {
            var form = OpenEditor(SavedLevel(FormatTests.Level(1)));
            var parts = form.CurrentLevel.Polygons.SelectMany(r => r.Parts).ToList();
            // Each tool gets the same sequence: a press, an Add key and a move, which leave an
            // edit pending. A right click should cancel it, and the Enter after that has nothing
            // left to commit.
            foreach (var caption in new[] { "Move polygon", "Delete vertices", "Scale polygon", "Join polygons", "Add polygon" })
            {
                Button(form.EditToolBar, caption).PerformClick();
                Press(form.currentTool, new Bounds(10, 5));
                Key(form.currentTool, Keys.Add);
                form.currentTool.HandleElement(new Bounds(0, 0));
                Assert.False(form.currentTool.IsReady());
                Press(form.currentTool, default, MouseButtons.Right);
                Assert.True(form.currentTool.IsReady());
                Key(form.currentTool, Keys.Enter);
            }
            // Nothing was committed, so the vertices are unchanged and save stays disabled.
            Assert.Equal(parts, form.CurrentLevel.Polygons.SelectMany(r => r.Parts));
            Assert.False(form.saveMenuItem.Enabled);
            form.Close();
        });
    }

    [Fact]
    public void InfoShowsTheTopTen()
    {
        OnUiThread(() =>
        {
            var form = OpenEditor(SavedLevel(FormatTests.Level(1)));
            string[] texts = null;
            // Armed before the menu click because the info window shows modally and the click
            // returns only after it closes.
            OnNextDialog(dialog =>
            {
                texts = dialog.Controls.OfType<TextBox>().Select(box => box.Text).ToArray();
                dialog.Close();
            });
            form.levelInfoMenuItem.PerformClick();
            // The first row of the single-player table and the first row of the multiplayer table
            // must both appear in the dialog's text boxes.
            Assert.Contains(texts, text => text.Contains(FormatTests.Level(1).BestTimes.SingleRow(0)));
            Assert.Contains(texts, text => text.Contains(FormatTests.Level(1).BestTimes.MultiRow(0)));
            form.Close();
        });
    }

    [Fact]
    public void FullScreenHidesTheBarsAndLeavingGivesBackTheState()
    {
        OnUiThread(() =>
        {
            var form = OpenEditor(SavedLevel(FormatTests.Level(1)));
            // Found by position: the first entry of the second top-level menu toggles full screen,
            // so this test depends on the menu order.
            var fullScreen = (ToolStripMenuItem)form.MenuBar.Items[1];
            fullScreen.DropDownItems[0].PerformClick();
            Assert.Equal((FormBorderStyle.None, false), (form.FormBorderStyle, form.EditToolBar.Visible));
            fullScreen.DropDownItems[0].PerformClick();
            Assert.Equal((FormWindowState.Normal, FormBorderStyle.Sizable, true), (form.WindowState, form.FormBorderStyle, form.EditToolBar.Visible));
            form.Close();
        });
    }

    [Fact]
    public void ARefusedGraphicsFileIsToldInTheStatusBar()
    {
        string graphics = files.LevelPath("graphics");
        // An empty file used as the graphics file.
        File.WriteAllText(graphics, string.Empty);
        OnUiThread(() =>
        {
            var form = OpenEditor(SavedLevel(FormatTests.Level(1)), graphics);
            Assert.Contains(form.StatusBar.Items.Cast<ToolStripItem>(), label => label.Text.Contains(graphics));
            // The level name still shows in the status bar, so the level loaded even though the
            // graphics were refused.
            Assert.Contains(form.StatusBar.Items.Cast<ToolStripItem>(), label => label.Text == "Test level");
            form.Close();
        });
    }

    [Fact]
    public void AFileThatIsNotALevelIsToldAndTheLevelKept()
    {
        string path = files.LevelPath("text");
        File.WriteAllText(path, "not a level");
        OnUiThread(() =>
        {
            var form = OpenEditor(SavedLevel(FormatTests.Level(1)));
            var level = form.CurrentLevel;
            string told = null;
            // Armed before Open because the refusal message is modal. Its title is recorded so the
            // test can check that a message was shown.
            OnNextDialog(dialog =>
            {
                told = dialog.Text;
                dialog.DialogResult = DialogResult.OK;
            });
            form.Open(path);
            Assert.NotNull(told);
            // The same object is still loaded, not a reloaded copy of it.
            Assert.Same(level, form.CurrentLevel);
            form.Close();
        });
    }

    [Fact]
    public void CancelAtTheSaveQuestionKeepsTheEditorAndItsChangedLevel()
    {
        OnUiThread(() =>
        {
            var form = OpenEditor(SavedLevel(FormatTests.Level(1)));
            Button(form.EditToolBar, "Add object").PerformClick();
            Key(form.currentTool, Keys.Tab);
            // The Tab and the press add one object, so the level now has Level(1)'s three plus
            // one.
            Press(form.currentTool, default);
            int asked = 0;
            OnNextDialog(dialog =>
            {
                asked++;
                dialog.DialogResult = DialogResult.Cancel;
            });
            form.Close();
            Application.DoEvents();
            Assert.Equal(1, asked);
            Assert.False(form.IsDisposed);
            // Cancelling the save question stops the close and keeps the changed level.
            Assert.Equal(4, form.CurrentLevel.Objects.Count);

            // Another window's open asks the same question first.
            Entry changed = form.CurrentLevel;
            OnNextDialog(dialog => dialog.DialogResult = DialogResult.Cancel);
            // Opening a file while there are changes asks the same question first. Cancelling it
            // keeps the changed level.
            form.Open(SavedLevel(FormatTests.Level(2)));
            Application.DoEvents();
            Assert.Same(changed, form.CurrentLevel);

            // Closing during a test-drive stops the run first and asks once.
            form.Controls.OfType<ToolStrip>().SelectMany(bar => bar.Items.Cast<ToolStripItem>()).Single(item => item.Text == "Play").PerformClick();
            PumpUntil(form.Player.IsRunning);
            asked = 0;
            // Two handlers are armed so that a second question would raise the count. The sleep
            // and DoEvents below give any such question time to appear.
            using (OnNextDialog(dialog => { asked++; dialog.DialogResult = DialogResult.Cancel; }))
            using (OnNextDialog(dialog => { asked++; dialog.DialogResult = DialogResult.Cancel; }))
            {
                form.Close();
                PumpUntil(() => asked > 0);
                System.Threading.Thread.Sleep(200);
                Application.DoEvents();
            }
            Assert.Equal(1, asked);
            // The close stopped the test-drive and was then cancelled, so the form is still open
            // and the player is no longer active.
            Assert.False(form.IsDisposed || form.Player.IsActive());
            CloseWithout(form, DialogResult.No);
        });
    }
}
