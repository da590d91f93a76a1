/*
 * Plays a battle built from an entry on a thread-pool thread while the UI thread draws it.
 * StartAsync starts ExecuteAsync, which builds the battle and its starting layout, marks the run
 * Running, and hands RunContext.Run to Task.Run. Run steps the battle to keep up with the
 * stopwatch. It calls the callback for a frame only when redrawPending is clear, and RefreshAsync
 * clears that flag again. StopAsync sets a flag that Run checks on each pass and waits for the run
 * to end. The finally block always keeps the final layout and returns the status to Idle.
 */
using Segment = KeyedValue.Segment;
using TargetSet = ViewController;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

internal sealed partial class PlaybackController
{
    private Battle battle;
    private bool paused;
    private bool stopRequested;
    private bool simpleMode;
    /// <summary>
    /// Set by the worker just before it calls the callback and cleared by RefreshAsync; while it is
    /// set, no further frame is asked for.
    /// </summary>
    private bool redrawPending;
    private (int, int)? selectedCell;
    private Segment currentSegment;
    private Task runTask;
    private ItemState itemState;
    private PlaybackStatus status;
    private Layout layout;
    private FrameData frameData;
    private Layout previousLayout;
    private Action onFinished;
    private readonly RunHistory history = new RunHistory();
    private RunOptions options = new RunOptions();
    /// <summary>
    /// The run's clock: the battle is stepped until its time passes Elapsed. Run stops the clock
    /// while paused, so a pause freezes the battle.
    /// </summary>
    private readonly Stopwatch stopwatch = new Stopwatch();
    public readonly DrawStyle boardStyle = new DrawStyle(Color.Black, true, true, false);
    public readonly DrawStyle gridStyle = new DrawStyle(Color.Black, true, false, false);

    public KeyboardSettings Settings { get; set; }

    private KeyboardSettings CurrentSettings => Settings;

    public bool IsRunning() => status == PlaybackStatus.Running;

    public bool IsPaused() => paused;

    public bool IsActive() => runTask != null && !runTask.IsCompleted;

    public Layout GetLayout() => layout;

    /// <summary>
    /// The layout the last run ended with, kept when it ended, so a reset after it leaves it.
    /// </summary>
    public Layout GetLastResult() => previousLayout;

    /// <summary>
    /// Only PlaybackState.Paused pauses; every other state resumes.
    /// </summary>
    public void SetState(PlaybackState state) => ApplyState(state == PlaybackState.Paused);

    private void ApplyState(bool value) => paused = value;

    private void ApplyState(Layout value) => layout = value;

    private void ApplyState(PlaybackStatus value) => status = value;

    private void ApplyState(ItemState value) => itemState = value;

    private void SetSimpleMode(bool value) => simpleMode = value;

    /// <summary>
    /// Interlocked keeps increments from more than one thread from being lost.
    /// </summary>
    public void CountUp() => Interlocked.Increment(ref history.Count);

    /// <summary>
    /// The last frame is drawn, so the run may ask for the next one: one redraw waits on the UI
    /// thread at a time.
    /// </summary>
    internal Task RefreshAsync()
    {
        redrawPending = false;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Nothing of the last run is left, keys held then included.
    /// </summary>
    private void PrepareRun()
    {
        // Cleared at the start of a run, so GetLastResult returns null until this run ends.
        previousLayout = null;
        frameData = null;
        currentSegment = null;
        selectedCell = null;
        redrawPending = false;
        KeyboardNative.Reset();
    }

    private void SetFinished(bool value) => stopRequested = value;

    public async Task StopAsync()
    {
        // Run reads this flag at the top of each pass, so the await returns after the current pass
        // and the finally block have finished.
        stopRequested = true;
        await WaitForRunAsync();
    }

    public async Task WaitForRunAsync()
    {
        if (runTask != null)
        {
            await runTask;
        }
    }

    public async Task ResetAsync()
    {
        await StopAsync();
        // Only the current layout is dropped; previousLayout still holds the finished run's
        // result.
        layout = null;
    }

    public async Task StartAsync(Entry entry, RenderShape shape, GlRenderer renderer, TargetSet targets, Action callback)
    {
        // ExecuteAsync runs on this thread until its first await, so the battle, layout and
        // Running status are already set when runTask is stored.
        runTask = ExecuteAsync(entry, shape, renderer, targets, callback);
        await RefreshAsync();
    }

    public async Task PlayAsync(Entry entry, RenderShape shape, GlRenderer renderer, TargetSet targets, Action callback)
    {
        // Returns only once the run has ended, however it ended.
        await StartAsync(entry, shape, renderer, targets, callback);
        await WaitForRunAsync();
    }

    public async Task PauseAsync()
    {
        // Run sees the flag on its next pass and stops the stopwatch.
        ApplyState(true);
        await RefreshAsync();
    }

    private async Task ExecuteAsync(Entry entry, RenderShape shape, GlRenderer renderer, TargetSet targets, Action callback)
    {
        var context = new RunContext
        {
            sampler = renderer,
            owner = this,
            targets = targets,
            shape = shape,
            callback = callback
        };

        battle = new Battle(entry.Polygons, entry.Objects, new DefaultRangeCalculator());
        PrepareRun();
        ApplyState(battle.CreateInitialState());
        context.model = new Direction(0.0055);
        context.stats = new RunStatistics();
        // Reset to zero here; the clock starts running only inside Run.
        stopwatch.Reset();
        ApplyState(PlaybackStatus.Running);
        // Whatever the run does, it ends Idle, so the editor's keys are not kept from it.
        try
        {
            ApplyState(false);
            SetFinished(false);
            context.sampler.BeginRun();
            SetSimpleMode(CurrentSettings.Mode == SimulationMode.Default);
            context.shape.HighlightedIds = GetLayout().visitedIds;
            ApplyState(ItemState.None);
            context.random = new Random();
            // Integer division; for example, a SampleRate of 1000 gives 100, and 15 gives 1.
            context.sampleCount = CurrentSettings.SampleRate / 10;

            // The loop runs off the UI thread; awaiting it means the finally block runs only after
            // the loop has returned or thrown.
            await Task.Run(context.Run);
        }
        finally
        {
            context.sampler.EndRun();
            context.shape.HighlightedIds.Clear();
            // Kept after every run, including a stopped one, so GetLastResult shows where it
            // ended.
            previousLayout = layout;
            ApplyState(PlaybackStatus.Idle);
            battle = null;
            ApplyState(false);
        }
    }

    private sealed partial class RunContext
    {
        public GlRenderer sampler;
        public PlaybackController owner;
        public Random random;
        public int sampleCount;
        public Direction model;
        public RunStatistics stats;
        public TargetSet targets;
        public RenderShape shape;
        public Action callback;

        /// <summary>
        /// Steps the battle by the fixed step until it has caught up with the stopwatch, which
        /// runs only while the run is not paused, then asks for a frame; until the battle is over
        /// or a stop is asked for.
        /// </summary>
        public void Run()
        {
            Battle battle = owner.battle;
            // The loop steps this captured layout rather than reading owner.layout again on each
            // pass.
            Layout layout = owner.layout;
            while (!owner.stopRequested && !battle.IsFinished)
            {
                if (owner.paused)
                {
                    owner.stopwatch.Stop();
                }
                else
                {
                    owner.stopwatch.Start();
                }
                // Catch-up: if the layout's time is 1.00 s and Elapsed is 1.02 s, steps repeat
                // until the time reaches 1.02 s. While paused, Elapsed stays fixed, so once caught
                // up no more steps are taken.
                while (!battle.IsFinished && layout.Time.ToSeconds() < owner.stopwatch.Elapsed.TotalSeconds)
                {
                    battle.Step(layout, owner.CurrentSettings, model);
                }
                // At most one frame request is in flight at a time, so the UI thread is not
                // flooded.
                if (!owner.redrawPending)
                {
                    owner.redrawPending = true;
                    callback();
                }
                // The short sleep keeps the loop from spinning on a core between passes.
                Thread.Sleep(5);
            }
            // Stopping the clock fixes Elapsed once the battle is over or a stop has been asked
            // for.
            owner.stopwatch.Stop();
        }
    }
}
