/*
 * Drives the program's dialogs on a UI thread and checks both what they show and what they change.
 * The options test registers a counting sink on the replay manager's settings and edits an
 * OptionsForm twice, closing first with Cancel and then with OK. After each close it checks the
 * settings, the notifications and the settings folder. EscapeRecorder stands in as the
 * synchronization context, so the update check's continuations run at once and any exception they
 * let out is kept. The other tests build an about, update, list, text or menu control and compare
 * what appears with what it was given.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

public class DialogTests
{
    /// <summary>
    /// Counts notifications so the test can tell OK from Cancel: only OK should reach it, and only
    /// once.
    /// </summary>
    private sealed class Window : IMessageSink
    {
        internal int Notified;

        public void Notify(string message) => Notified++;
    }

    /// <summary>
    /// Runs posted continuations at once and keeps what an async void method lets escape.
    /// </summary>
    private sealed class EscapeRecorder : SynchronizationContext
    {
        internal System.Exception Escaped;
        internal bool Completed;

        /// <summary>
        /// Runs the callback on the calling thread instead of queuing it. An exception leaving an
        /// async void method is posted here as a callback that rethrows it, so the catch around the
        /// call is what records it.
        /// </summary>
        public override void Post(SendOrPostCallback callback, object state)
        {
            try { callback(state); } catch (System.Exception e) { Escaped = e; }
        }

        /// <summary>
        /// The async void method's builder calls this when the method ends, whether it finished or
        /// failed, so Completed marks when pumping can stop.
        /// </summary>
        public override void OperationCompleted() => Completed = true;
    }

    [Fact]
    public void OptionsOkWritesBackNotifiesAndSavesWhileCancelWritesNothing()
    {
        string folder = SettingsTests.UseFreshSettingsFolder();
        EditorStartTests.OnUiThread(() =>
        {
            AppState.session = new AppSettings();
            var window = new Window();
            AppState.session.Browse.Register(window);
            // Each call opens a new form on the current settings, changes the same three controls
            // and closes with the chosen button, so the two runs differ only in that button.
            void Edit(System.Func<OptionsForm, Button> close)
            {
                using (var form = new OptionsForm())
                {
                    form.Show();
                    Assert.Equal(System.Environment.CurrentDirectory, form.defaultFolderBox.Text);
                    form.ShowHiddenCheck.Checked = true;
                    form.RecurseFoldersCheck.Checked = true;
                    form.defaultFolderBox.Text = "/replays";
                    close(form).PerformClick();
                }
            }

            Edit(form => form.CancelButton);
            Assert.False(AppState.session.Browse.ShowHidden);
            Assert.Equal(System.Environment.CurrentDirectory, AppState.session.Folders.DefaultFolder);
            Assert.Equal(0, window.Notified);
            // Cancel writes nothing: the settings folder does not even exist yet.
            Assert.False(Directory.Exists(folder));

            Edit(form => form.OkButton);
            Assert.True(AppState.session.Browse.ShowHidden);
            // The recurse box sets FolderOption to all directories and leaves SubfolderOption at
            // the enum default, TopDirectoryOnly.
            Assert.Equal(SearchOption.AllDirectories, AppState.session.Browse.FolderOption);
            Assert.Equal(SearchOption.TopDirectoryOnly, AppState.session.Browse.SubfolderOption);
            Assert.Equal("/replays", AppState.session.Folders.DefaultFolder);
            Assert.Equal(1, window.Notified);
            // Exactly one file anywhere under the folder shows that OK saved the settings once.
            Assert.Single(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
        });
    }

    [Fact]
    public void AboutLinkWhoseTargetCannotOpenIsToldInAMessage()
    {
        EditorStartTests.OnUiThread(() =>
        {
            AppState.session = new AppSettings();
            using (var form = new AboutForm())
            {
                form.Show();
                LinkLabel links = form.Controls.OfType<LinkLabel>().Single();
                string caption = null;
                EditorStartTests.OnNextDialog(box =>
                {
                    caption = box.Text;
                    box.Close();
                });
                // OnLinkClicked is protected, so reflection raises the click on the first link the
                // way a user's click would.
                typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(links, new object[] { new LinkLabelLinkClickedEventArgs(links.Links[0]) });
                // The message box caught by OnNextDialog must carry the caption the program looks
                // up with this same number.
                Assert.Equal(Strings.Get(1873283907), caption);
            }
        });
    }

    [Fact]
    public void UpdateCheckWithThePlaceholderAddressReturnsQuietly()
    {
        EditorStartTests.OnUiThread(() =>
        {
            var recorder = new EscapeRecorder();
            SynchronizationContext.SetSynchronizationContext(recorder);
            UpdateChecker.CheckForUpdates();
            EditorStartTests.PumpUntil(() => recorder.Completed);
            Assert.Null(recorder.Escaped);
        });
    }

    [Fact]
    public void NewerReleaseBuildsTheUpdateDialogWithItsDateLinkAndChanges()
    {
        EditorStartTests.OnUiThread(() =>
        {
            // The date pattern is a placeholder of digits: the text that matches it reads as today.
            var note = new ReleaseNote { dsw = Strings.Get(1873320270), Text = "Release", Changes = new List<ReleaseChange> { new ReleaseChange { Text = "Faster replays" } } };
            Assert.True(note.Date > AppState.cutoffDate);
            using (var form = new UpdateForm(note))
            {
                form.Show();
                Assert.Equal(System.DateTime.Today.ToShortDateString(), form.dateLabel.Text);
                Assert.Equal(note.Link, form.releaseLink.Text);
                // The note's own text comes first, then each change's text in order.
                Assert.Equal(new[] { "Release", "Faster replays" }, form.changesBox.Lines);
            }
        });
    }

    [Fact]
    public void ListAndTextDialogsShowWhatTheyWereGiven()
    {
        EditorStartTests.OnUiThread(() =>
        {
            using (var list = new ListDialog(new[] { "b.rec", "a.rec", "b.rec" }))
            using (var text = new TextViewDialog("Report", "first\r\nsecond"))
            {
                list.Show();
                text.Show();
                // The list keeps the given order and the duplicate b.rec; nothing is sorted or
                // merged.
                Assert.Equal(new[] { "b.rec", "a.rec", "b.rec" }, list.itemsListBox.Items.Cast<string>());
                Assert.Equal("Report", text.Text);
                Assert.Equal(new[] { "first", "second" }, text.Controls.OfType<TextBox>().Single().Lines);
            }
        });
    }

    [Fact]
    public void ShortcutItemPaintsAsAPlainItemWhereTheRuntimeLacksTheTextLayout()
    {
        EditorStartTests.OnUiThread(() =>
        {
            System.Exception failure = null;
            // Faults while painting reach Application.ThreadException rather than this code, so
            // the handler records them for the final assertion.
            ThreadExceptionEventHandler record = (sender, e) => failure = e.Exception;
            Application.ThreadException += record;
            var item = new ShortcutMenuItem { Text = "Open", ShortcutText = "Ctrl+O" };
            bool painted = false;
            item.Paint += (sender, e) => painted = true;
            using (var form = new Form())
            {
                form.Controls.Add(new MenuStrip { Items = { item } });
                form.Show();
                EditorStartTests.PumpUntil(() => painted);
                // One more pass of the message loop after the first paint lets a fault posted by
                // that paint be raised before the handler is removed.
                Application.DoEvents();
            }
            Application.ThreadException -= record;
            Assert.Null(failure);
        });
    }
}
