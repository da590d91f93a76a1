/*
 * UI tests that open replays in ViewerForm and check its list, results, progress bar, status label
 * and buttons through playback, seeking, reselection, resizing and closing. Viewed builds a fresh
 * session and a saved level, then runs each test body through OnUiThread. Opened shows the form
 * and awaits PrepareAsync before LoadGroups. PumpUntil, imported from EditorStartTests, polls each
 * condition the form reaches later.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static EditorStartTests;

public sealed class ViewerTests
{
    /// <summary>
    /// Opens the replays as the replay manager does: show, wait until ready, load.
    /// </summary>
    private static ViewerForm Opened(params string[] replays)
    {
        var form = new ViewerForm();
        form.Show();
        var ready = form.PrepareAsync();
        PumpUntil(() => ready.IsCompleted);
        form.LoadGroups(replays.Select(path => new HashGroup<FileInfoItem>(new SelectionOptions(path), FileInfoItem.FromFile(path))).ToList());
        // The list box may fill after LoadGroups returns, so the form is handed back only once it
        // holds one entry per replay.
        PumpUntil(() => form.selectionListBox.Items.Count == replays.Length);
        return form;
    }

    /// <summary>
    /// Replaces AppState.session, whose general DefaultPath and Viewer WindowSize the form shares.
    /// A level from FormatTests.Level(42) is saved as LVTEST. The FormatTests instance is disposed
    /// only after the body has run.
    /// </summary>
    private static void Viewed(System.Action<FormatTests> body)
    {
        using (var formats = new FormatTests())
        {
            AppState.session = new AppSettings();
            AppState.session.general.DefaultPath = Path.GetDirectoryName(formats.LevelPath("x"));
            FormatTests.Level(42).Save(formats.LevelPath("LVTEST"));
            OnUiThread(() => body(formats));
        }
    }

    private static string[] TwoReplaysOfOneLevel(FormatTests formats)
    {
        // The second replay is a byte copy whose path is the first path plus "2", so both result
        // rows are expected to show the same time.
        string first = formats.Replay("lvtest", 42, false), second = first + "2";
        File.Copy(first, second);
        return new[] { first, second };
    }

    private static void Play(ViewerForm form)
    {
        form.startButton.PerformClick();
        PumpUntil(() => form.stopButton.Enabled);
    }

    private static void Scroll(ViewerForm form, int value)
    {
        form.progressBar.Value = value;
        // Setting TrackBar.Value from code does not raise Scroll, so the protected OnScroll is
        // called through reflection to act like a user drag.
        typeof(TrackBar).GetMethod("OnScroll", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.progressBar, new object[] { System.EventArgs.Empty });
    }

    [Fact]
    public void ReplaysOfOneLevelLoadAndPlayToTheEnd()
    {
        Viewed(formats =>
        {
            string[] replays = TwoReplaysOfOneLevel(formats);
            var form = Opened(replays);
            Assert.Equal(replays.Select(Path.GetFileName), form.selectionListBox.Items.Cast<string>());
            Assert.Equal(new[] { Formatter.FormatTime(2, 3), Formatter.FormatTime(2, 3) }, form.resultsListView.Items.Cast<ListViewItem>().Select(row => row.SubItems[1].Text));
            Assert.Equal("", form.hintLabel.Text);
            Assert.Equal(0, form.selectionListBox.SelectedIndex);

            Play(form);
            // Waiting until the bar has moved and the status no longer reads FormatTime(0, 2)
            // shows that playback has really advanced before the test waits for it to end.
            PumpUntil(() => form.progressBar.Value > 0 && form.statusLabel.Text != Formatter.FormatTime(0, 2));
            Assert.True(form.stopButton.Enabled);
            PumpUntil(() => form.startButton.Enabled);
            Assert.False(form.stopButton.Enabled);
            Assert.Equal(form.progressBar.Maximum, form.progressBar.Value);
            Assert.Equal(Formatter.FormatTime(2, 2), form.statusLabel.Text);
            form.Close();
        });
    }

    [Fact]
    public void SeekingAndPickingStopPlayback()
    {
        Viewed(formats =>
        {
            var form = Opened(TwoReplaysOfOneLevel(formats));
            Play(form);
            // Seeking while the replay plays should stop playback, leave the bar at 500 and set
            // the status to FormatTime(1, 2).
            Scroll(form, 500);
            PumpUntil(() => form.startButton.Enabled);
            Assert.Equal(Formatter.FormatTime(1, 2), form.statusLabel.Text);
            Assert.Equal(500, form.progressBar.Value);

            Play(form);
            // Choosing the other replay while one plays also stops playback, and the bar is
            // expected to stay short of its maximum.
            form.selectionListBox.SelectedIndex = 1;
            PumpUntil(() => form.startButton.Enabled);
            Assert.Equal(1, form.selectionListBox.SelectedIndex);
            Assert.True(form.progressBar.Value < form.progressBar.Maximum);
            form.Close();
        });
    }

    [Fact]
    public void ResizingShowsTheSizeAndClosingWhilePlayingStopsFirst()
    {
        Viewed(formats =>
        {
            // Checks that a form created and never shown can be disposed.
            new ViewerForm().Dispose();
            var form = Opened(TwoReplaysOfOneLevel(formats));
            form.Size = new Size(640, 480);
            Assert.Equal(new[] { form.glControl.Width.ToString(), form.glControl.Height.ToString() }, new[] { form.widthTextBox.Text, form.heightTextBox.Text });
            Play(form);
            form.Close();
            // Close during playback does not dispose the form at once; disposal follows later, and
            // the 640x480 size must then be in the session.
            Assert.False(form.IsDisposed);
            PumpUntil(() => form.IsDisposed);
            Assert.Equal(new Size(640, 480), AppState.session.Viewer.WindowSize);
        });
    }

    [Fact]
    public void AMissingLevelIsReportedAndATwoPlayerReplayLastsItsLongerBlock()
    {
        Viewed(formats =>
        {
            // The replay names level "nolevel", which was never saved, so the hint label must show
            // the string from Strings.Get.
            var form = Opened(formats.Replay("nolevel", 42, true));
            Assert.Equal(Strings.Get(1873307157), form.hintLabel.Text);
            // After scrolling to the maximum, the status should read FormatTime(3, 2), and playing
            // from there leaves it unchanged.
            Scroll(form, form.progressBar.Maximum);
            PumpUntil(() => form.statusLabel.Text == Formatter.FormatTime(3, 2));
            Play(form);
            PumpUntil(() => form.startButton.Enabled);
            Assert.Equal(Formatter.FormatTime(3, 2), form.statusLabel.Text);
            form.Close();
        });
    }
}
