/*
 * Runs each editor test body on a new STA thread whose WinForms synchronization context posts
 * through a control created on that thread, then pumps that thread's messages until a condition
 * holds or twenty seconds pass. OnNextDialog polls the open forms from a timer on the same thread,
 * so it has to be armed before the call that shows a modal window, because that call blocks until
 * the window closes. The two tests open MainForm on an empty level and on a saved file, and check
 * that closing writes the window size and the full file path into AppState.session.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;

public class EditorStartTests
{
    /// <summary>
    /// Runs a test on its own UI thread, where awaits come back through the WinForms message loop.
    /// </summary>
    internal static void OnUiThread(System.Action body)
    {
        // Set on the worker thread and rethrown after Join, because an exception left unhandled on
        // the worker would end the process instead of failing this test.
        System.Exception failure = null;
        var thread = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Mono's WindowsFormsSynchronizationContext posts through one static control, made on the
            // first UI thread of the process; awaits on this thread need one of its own.
            var control = new Control();
            // Reading Handle creates the window handle on this thread, so calls invoked through
            // this control run on this thread's message loop.
            _ = control.Handle;
            // If GetField finds no such field, the ?. skips the write and the context set above
            // stays as it is.
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.SetValue(null, control);
            try { body(); } catch (System.Exception e) { failure = e; }
        });
        // WinForms windows and dialogs need a single-threaded apartment, and the apartment state
        // can only be set before Start.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        // ToString includes the worker's stack trace, so the rethrown message keeps where the
        // failure happened.
        if (failure != null) throw new System.Exception(failure.ToString());
    }

    /// <summary>
    /// Acts on the next modal window once it shows, from the UI thread's own loop.
    /// </summary>
    internal static System.Windows.Forms.Timer OnNextDialog(System.Action<Form> act)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 20 };
        timer.Tick += (sender, e) =>
        {
            // Only a modal form counts, so the editor's own modeless window is never picked.
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal);
            if (dialog == null)
                return;
            // Disposed before act runs so later ticks cannot act a second time. Callers can
            // dispose the returned timer early if no dialog ever shows.
            timer.Dispose();
            act(dialog);
        };
        timer.Start();
        return timer;
    }

    internal static void PumpUntil(System.Func<bool> done)
    {
        System.DateTime deadline = System.DateTime.Now.AddSeconds(20);
        while (!done() && System.DateTime.Now < deadline)
        {
            // This thread runs no Application loop, so DoEvents is what delivers posted await
            // continuations and timer ticks here.
            Application.DoEvents();
            Thread.Sleep(10);
        }
        // Checked again after the loop so a timeout fails the test instead of hanging it.
        Assert.True(done());
    }

    [Fact]
    public void EditorOpensOnAnEmptyLevelAndKeepsItsWindowSizeOnClose()
    {
        OnUiThread(() =>
        {
            // A fresh settings object, so window sizes and paths left by other tests do not carry
            // over.
            AppState.session = new AppSettings();
            AppState.session.levelEditor.WindowSize = new Size(640, 480);
            var form = new MainForm();
            form.Show();
            // A non-empty title is used as the sign that the form has finished loading.
            PumpUntil(() => form.Text.Length > 0);
            Assert.Equal(new Size(640, 480), form.Size);
            Assert.Empty(form.CurrentLevel.Polygons);
            Assert.Empty(form.CurrentLevel.Objects);

            form.Size = new Size(700, 500);
            form.Close();
            // Closing a shown modeless form disposes it. The settings are read only after that,
            // because the close is what writes them.
            PumpUntil(() => form.IsDisposed);
            Assert.Equal(new Size(700, 500), AppState.session.levelEditor.WindowSize);
            // With no file opened, no start path is recorded.
            Assert.Null(AppState.session.levelEditor.StartPath);
        });
    }

    [Fact]
    public void EditorOpensTheLevelFileItIsGiven()
    {
        var level = new Entry();
        level.Polygons.Add(new Region(new System.Collections.Generic.List<Bounds> { new Bounds(0, 0), new Bounds(4, 0), new Bounds(4, 3) }));
        string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
        level.Save(path);
        OnUiThread(() =>
        {
            AppState.session = new AppSettings();
            var form = new MainForm(path);
            form.Show();
            PumpUntil(() => form.Text.Length > 0);
            Assert.Equal(3, form.CurrentLevel.Polygons.Single().Vertices.Count);
            form.Close();
            PumpUntil(() => form.IsDisposed);
            // The stored path is the full form of the path that was passed in.
            Assert.Equal(System.IO.Path.GetFullPath(path), AppState.session.levelEditor.StartPath);
        });
        System.IO.File.Delete(path);
    }
}
