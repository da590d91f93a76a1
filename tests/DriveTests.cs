/*
 * Runs the playback controller on small box levels and checks how runs end and how the bike moves.
 * Level builds a 60 by 10 box with a start object and any further items. Play starts PlayAsync on
 * the thread pool and waits until the run is under way. Finish and StopAfter wait for the run to
 * end and return its last result. The tests cover finishing on a flower, ending on a killer or
 * head contact, apples required before the flower counts, pause and resume, a failing frame
 * callback, throttle from a simulated key, and the editor's key filter during a run.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

public class DriveTests
{
    // A box whose floor lies at y = 10 (y points down); the first wheel's centre starts at start.
    private static Entry Level(Bounds start, params ChartItem[] items)
    {
        var level = new Entry();
        level.Polygons.Add(new Region(new List<Bounds> { new Bounds(0, 0), new Bounds(60, 0), new Bounds(60, 10), new Bounds(0, 10) }));
        level.Objects.Add(new ChartItem(start, LayerMode.Start, MatchKind.Exact));
        level.Objects.AddRange(items);
        return level;
    }

    private static ChartItem Item(double x, double y, LayerMode kind) => new ChartItem(new Bounds(x, y), kind, MatchKind.Exact);

    // The run starts off the test thread: the controls made on it give it a WinForms sync context
    // that nothing pumps, which would hold the run's continuations.
    private static Task Play(PlaybackController player, Entry level, RenderShape shape = null, Action frame = null)
    {
        var settings = new RenderSettings();
        var renderer = new GlRenderer(new OpenTK.WinForms.GLControl(), settings);
        var view = new ViewController(new Coefficients(), level, settings, () => { });
        var run = Task.Run(() => player.PlayAsync(level, shape ?? new RenderShape(), renderer, view, frame ?? (() => player.RefreshAsync())));
        // Waits at most 15 seconds for the run to start or to have ended already, so a run that
        // fails at once does not hang the test.
        SpinWait.SpinUntil(() => player.IsRunning() || run.IsCompleted, 15000);
        return run;
    }

    private static PlaybackController Player() => new PlaybackController { Settings = new KeyboardSettings() };

    private static Layout Finish(PlaybackController player, Task run)
    {
        Assert.True(run.Wait(15000));
        Assert.False(player.IsRunning());
        return player.GetLastResult();
    }

    private static Layout StopAfter(PlaybackController player, Task run, int milliseconds)
    {
        Thread.Sleep(milliseconds);
        // Checks that the run has not ended on its own before StopAsync is called.
        Assert.True(player.IsActive());
        Assert.True(Task.Run(player.StopAsync).Wait(15000));
        return Finish(player, run);
    }

    [Fact]
    public void FallingOntoTheFlowerFinishesWithTheTime()
    {
        var player = Player();
        var result = Finish(player, Play(player, Level(new Bounds(2, 7), Item(2, 9.6, LayerMode.Flower))));
        Assert.Equal(ShapeKind.Finished, result.Kind);
        // About 0.65 s to fall 2.1 under gravity 10.
        Assert.InRange(result.Time.ToSeconds(), 0.4, 0.8);
    }

    [Fact]
    public void AKillerOrTheHeadOnTheGroundEndsTheRunUnfinished()
    {
        var player = Player();
        // The killer lies straight below the start and the flower one unit to the side, so the
        // killer is reached first and the run ends Normal rather than Finished.
        var result = Finish(player, Play(player, Level(new Bounds(2, 7), Item(2, 9.6, LayerMode.Killer), Item(3, 9.6, LayerMode.Flower))));
        Assert.Equal(ShapeKind.Normal, result.Kind);
        // Under a low ceiling the head touches the ground at once.
        var low = new Entry();
        low.Polygons.Add(new Region(new List<Bounds> { new Bounds(0, 0), new Bounds(60, 0), new Bounds(60, 1.5), new Bounds(0, 1.5) }));
        low.Objects.Add(Item(2, 1.2, LayerMode.Start));
        result = Finish(player, Play(player, low));
        Assert.Equal(ShapeKind.Normal, result.Kind);
    }

    [Fact]
    public void TheFlowerFinishesOnlyOnceEveryAppleIsTaken()
    {
        var player = Player();
        var shape = new RenderShape();
        // The apple at x 20 is far from the fall line, so after 1.2 s no apple has been taken and
        // the run has still not finished; StopAfter then ends it.
        var result = StopAfter(player, Play(player, Level(new Bounds(2, 7), Item(2, 9.6, LayerMode.Flower), Item(20, 9.6, LayerMode.Apple)), shape), 1200);
        Assert.Equal(ShapeKind.Normal, result.Kind);
        Assert.Equal(0, result.count);

        // Falling through the apple on the way down to the flower.
        result = Finish(player, Play(player, Level(new Bounds(2, 5), Item(2, 9.6, LayerMode.Flower), Item(2, 7, LayerMode.Apple)), shape));
        // Starting at y 5, the bike passes the apple at y 7 before reaching the flower at y 9.6,
        // so one apple is counted and the flower then finishes the run.
        Assert.Equal(ShapeKind.Finished, result.Kind);
        Assert.Equal(1, result.count);
        Assert.Empty(shape.HighlightedIds);
    }

    [Fact]
    public void PauseHoldsTheTimeResumeGoesOnWithoutAJumpAndStopEndsTheRun()
    {
        var player = Player();
        var run = Play(player, Level(new Bounds(2, 9.6)));
        Thread.Sleep(300);
        player.SetState(PlaybackState.Paused);
        Thread.Sleep(250);
        // The time is read after 250 ms of pause and must not change over the next 600 ms.
        double paused = player.GetLayout().Time.ToSeconds();
        Thread.Sleep(600);
        Assert.True(player.IsPaused());
        Assert.Equal(paused, player.GetLayout().Time.ToSeconds());
        player.SetState(PlaybackState.Playing);
        Thread.Sleep(200);
        // 200 ms of play must add some time but stay under 0.55 s, well below the 0.85 s spent
        // paused, so the pause was not counted.
        Assert.InRange(player.GetLayout().Time.ToSeconds() - paused, 0.001, 0.55);
        // A level load ends the run this way; its result stays.
        Assert.True(Task.Run(player.ResetAsync).Wait(15000) && run.Wait(15000));
        // After ResetAsync no layout is current, while GetLastResult still holds the ended run in
        // the Normal state.
        Assert.Null(player.GetLayout());
        Assert.Equal(ShapeKind.Normal, player.GetLastResult().Kind);
        Assert.False(player.IsActive());
    }

    [Fact]
    public void ARunThatFailsStillEndsIdle()
    {
        var player = Player();
        var run = Play(player, Level(new Bounds(2, 9.6)), frame: () => throw new InvalidOperationException());
        // Every frame callback throws, so the run's task faults and Task.Wait wraps the fault in
        // AggregateException.
        Assert.Throws<AggregateException>(() => run.Wait(15000));
        Assert.False(player.IsRunning());
        Assert.NotNull(player.GetLastResult());
    }

    [Fact]
    public void HeldThrottleDrivesTheBikeFurtherThanNoKeyWhichLeavesItsWheelsOnTheGround()
    {
        Layout Driven(bool throttle)
        {
            var player = Player();
            var run = Play(player, Level(new Bounds(2, 9.6)));
            // The key is set after the run has started and held until StopAfter ends the run 700
            // ms later. It is then released so later tests start with no key down.
            KeyboardNative.SetKey(Keys.Up, throttle);
            var result = StopAfter(player, run, 700);
            KeyboardNative.SetKey(Keys.Up, false);
            return result;
        }
        var still = Driven(false);
        // With no key held, the first wheel stays within 0.05 of its start x of 2.
        Assert.InRange(still.firstPoint.Position.X - 2, -0.05, 0.05);
        // Resting on flat ground, neither wheel sinks through it.
        Assert.InRange(still.firstPoint.Position.Y, 9.58, 9.6);
        Assert.InRange(still.secondPoint.Position.Y, 9.58, 9.6);
        // Throttle must carry the first wheel more than 0.3 further along x than the run with no
        // key.
        Assert.True(Driven(true).firstPoint.Position.X > still.firstPoint.Position.X + 0.3);
    }

    [Fact]
    public void KeyMessagesToTheEditorDuringARunAreTheKeysTheRunReads()
    {
        EditorStartTests.OnUiThread(() =>
        {
            AppState.session = new AppSettings();
            var form = new MainForm();
            form.Show();
            EditorStartTests.PumpUntil(() => form.Text.Length > 0);
            var level = Level(new Bounds(2, 9.6));
            var run = Task.Run(() => form.Player.PlayAsync(level, new RenderShape(), form.renderer,
                new ViewController(new Coefficients(), level, new RenderSettings(), () => { }), () => form.Player.RefreshAsync()));
            EditorStartTests.PumpUntil(form.Player.IsRunning);
            // 0x100 is WM_KEYDOWN and 0x101 is WM_KEYUP, both sent to the form's own handle with
            // the generic Shift key code.
            var message = Message.Create(form.Handle, 0x100, (IntPtr)Keys.ShiftKey, IntPtr.Zero);
            // A key-down during the run is passed on (false) and marks both the left and right
            // Shift keys as down for the run to read.
            Assert.False(form.PreFilterMessage(ref message));
            Assert.True(KeyboardNative.IsKeyDown(Keys.LShiftKey) && KeyboardNative.IsKeyDown(Keys.RShiftKey));
            AppState.session.levelEditor.PlaybackSettings.dsi = true;
            message = Message.Create(form.Handle, 0x101, (IntPtr)Keys.ShiftKey, IntPtr.Zero);
            // With the playback setting dsi set to true, the key-up is consumed (true) and the
            // left Shift key reads as released.
            Assert.True(form.PreFilterMessage(ref message));
            Assert.False(KeyboardNative.IsKeyDown(Keys.LShiftKey));
            Assert.True(Task.Run(form.Player.StopAsync).Wait(15000) && run.Wait(15000));
            // Once the run has stopped, the same key-up passes through unfiltered.
            Assert.False(form.PreFilterMessage(ref message));
            form.Close();
        });
    }
}
