/*
 * Plays loaded replays through a Simulation viewport drawn on an OpenGL control, with a list box
 * to pick a model, a bar to seek, start and stop buttons, and size fields. The viewport is built
 * when the control's handle is created, which also completes the ready signal that PrepareAsync
 * and InitializeAsync await, so groups should be opened only after that. Loading, selecting,
 * seeking and stopping each stop playback first and then call RefreshView, which keeps the bar,
 * time label and buttons in step with the viewport. Closing during playback waits for playback to
 * stop and then closes again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrightIdeasSoftware;
using OpenTK.WinForms;
using Button = System.Windows.Forms.Button;

internal sealed partial class ViewerForm : FormBase {

    /// <summary>
    /// Completed only by GlControl_HandleCreated, after Viewport exists, so code awaiting it can
    /// use the viewport; TrySetResult makes a later handle recreation a no-op.
    /// </summary>
    private readonly TaskCompletionSource<bool> ready = new ();

    private bool AllowDetailedView;
    private System.Drawing.Point EditorMousePosition;
    private int MouseDownBar;
    private Bounds MovingStart;
    private bool MinimapDragStarted;
    private Simulation Viewport;
    private readonly TypedObjectListView<ItemModel> ListView;

    private readonly ControlBinder Commands;
    private bool chapterChanging;

    internal Label statusLabel;
    internal MouseWheelTrackBar progressBar;
    internal CheckBox enableCheckBox;
    internal Button startButton;
    internal Button stopButton;
    internal TextBox pathTextBox;
    internal Button browseButton;
    internal Button clearButton;
    internal CheckBox showGridCheckBox;
    internal CheckBox showLabelsCheckBox;
    internal Button saveButton;
    internal SaveFileDialog saveFileDialog;
    internal ColorDialog colorDialog;
    internal ListBox selectionListBox;
    internal Label hintLabel;
    internal MouseWheelPanel canvasPanel;
    internal TabPage mainTab;
    internal TabPage viewTab;
    internal Button resetButton;
    internal Button applyButton;
    internal CheckBox wireframeCheckBox;
    internal CheckBox smoothCheckBox;
    internal CheckBox depthCheckBox;
    internal GLControl glControl;
    internal MouseWheelTrackBar sizeBar;
    internal Label zoomLabel;
    internal Label angleLabel;
    internal Panel topPanel;
    internal Panel middlePanel;
    internal Panel StatusBar;
    internal Label xLabel;
    internal Label yLabel;
    internal Label zLabel;
    internal Button exportButton;
    internal CheckBox exportAllCheckBox;
    internal ParsedDoubleSetting minValueBox;
    internal ParsedDoubleSetting maxValueBox;
    internal CheckBox sortCheckBox;
    internal OLVColumn nameColumn;
    internal OLVColumn valueColumn;
    internal CheckBox hideEmptyCheckBox;
    private ContextMenuStrip ContextMenu1;
    private ToolStripMenuItem TMNW_AssetsLastModified;
    private ToolStripMenuItem TMNW_AssetsOpenToView;
    private ToolStripMenuItem TMNW_BoardOpenToView;
    private ToolStripMenuItem TMNW_BoardLastModified;
    private ToolStripMenuItem TMNW_Item5;
    private ToolStripMenuItem TMNW_Item6;
    private ToolStripMenuItem TMNW_Item7;
    private ToolStripMenuItem TMNW_Item8;
    private IContainer components;
    private ToolTip BehaviorTips;
    private Button LayerManager_MatchGameWindow;
    private CheckBox LayerManager_SmoothCamera;
    private Label LayerManager_SmoothCameraMax;
    internal ParsedDoubleSetting heightTextBox;
    internal ParsedDoubleSetting widthTextBox;
    private Label LayerManager_WaveformLockRatio;
    internal CheckBox liveUpdateCheckBox;
    private TableLayoutPanel error;
    private TableLayoutPanel logText;
    private Panel BorderTranslucent;
    private FlowLayoutPanel slide;
    internal SafeListView resultsListView;

    public ViewerForm () {
        InitializeComponent();
        // Must follow InitializeComponent, which creates resultsListView.
        ListView = new TypedObjectListView<ItemModel>(resultsListView);
        // The binder calls OnBindingChanged, which reruns the resize path with a null sender, so
        // the size fields are left as they are.
        Commands = new ControlBinder(this, OnBindingChanged, new List<Control> { canvasPanel });
        glControl.HandleCreated += GlControl_HandleCreated;
    }

    /// <summary>
    /// Completes only when ready is set, so callers wait here until configuration is signalled.
    /// </summary>
    private async Task WaitUntilConfigured()
    {
        await ready.Task;
    }

    internal Task PrepareAsync() => WaitUntilConfigured();

    internal Task InitializeAsync() => WaitUntilConfigured();

    /// <summary>
    /// Wraps the single group in a list, so both overloads share LoadGroups.
    /// </summary>
    internal void Open(HashGroup<FileInfoItem> pages) => LoadGroups(new List<HashGroup<FileInfoItem>> { pages });

    internal void Open(List<HashGroup<FileInfoItem>> groups) => LoadGroups(groups);

    /// <summary>
    /// Read through AppState.session on each use, so the session must be set before the form reads
    /// any setting.
    /// </summary>
    private LayoutSettings Settings => AppState.session.Viewer;

    /// <summary>
    /// The first replay names the level. A level that is not found is reported, and the replays
    /// play on an empty one.
    /// </summary>
    internal async void LoadGroups(List<HashGroup<FileInfoItem>> groups)
    {
        await Viewport.StopAsync();
        // Only the first group's value picks the level; an empty list makes groups[0] throw.
        FileInfoItem first = groups[0].GetValue();
        // A special item supplies its built-in level; otherwise the file is loaded only if it
        // exists, and level stays null when it doesn't.
        Entry level = first.IsSpecial ? first.GetInternalLevel() : first.Exists() ? Entry.Load(first.FoundPath) : null;
        hintLabel.Text = level == null ? Strings.Get(1873307157) : string.Empty;
        Viewport.Load(level ?? new Entry(), groups);
        selectionListBox.Items.Clear();
        selectionListBox.Items.AddRange(Viewport.GetModels().Select(model => model.Name).ToArray());
        resultsListView.SetObjects(Viewport.GetModels());
        // Items were just cleared, so the index moves from -1 to 0 and SelectedIndexChanged
        // selects the first model; with no models this assignment throws.
        selectionListBox.SelectedIndex = 0;
        RefreshView(false);
    }

    /// <summary>
    /// After a full-screen switch the viewport takes the control's new size.
    /// </summary>
    private void OnBindingChanged(object sender, EventArgs e) => GlControl_Resize(null, e);

    /// <summary>
    /// The renderer needs the control's handle; once the viewport is built the viewer is ready. A
    /// recreated handle keeps the viewport.
    /// </summary>
    private void GlControl_HandleCreated(object sender, EventArgs e)
    {
        Viewport ??= new Simulation(glControl, Settings.ResultLayout);
        ready.TrySetResult(true);
    }

    /// <summary>
    /// Draws the frame and shows its time. With fromBar the bar was moved by hand and keeps its
    /// value; otherwise it follows the time.
    /// </summary>
    private void RefreshView(bool fromBar)
    {
        double duration = Viewport.GetDuration();
        if (!fromBar)
            progressBar.Value = duration > 0 ? (int)(Viewport.GetTime() / duration * progressBar.Maximum) : 0;
        statusLabel.Text = Formatter.FormatTime(Viewport.GetTime(), 2);
        startButton.Enabled = !Viewport.IsRunning();
        stopButton.Enabled = Viewport.IsRunning();
        RestoreCanvasCursorUnchecked();
    }

    /// <summary>
    /// The size is stored only in the normal state, so a maximized close keeps the last restored
    /// size.
    /// </summary>
    private void SaveState()
    {
        if (WindowState == FormWindowState.Normal)
            Settings.WindowSize = Size;
        Settings.WindowState = WindowState;
    }

    private void RestoreCanvasCursorUnchecked() => Viewport.Draw();

    private void StartButton_Click(object sender, EventArgs e)
    {
        // PlayAsync is not awaited; the viewport runs the callback to refresh during playback, and
        // the refresh that follows updates the buttons at once.
        Viewport.PlayAsync(() => RefreshView(false));
        RefreshView(false);
    }

    private async void StopButton_Click(object sender, EventArgs e)
    {
        await Viewport.StopAsync();
        RefreshView(false);
    }

    private async void SelectionListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        await Viewport.StopAsync();
        Viewport.SelectIndex(selectionListBox.SelectedIndex);
        RefreshView(false);
    }

    private async void Form_Closing(object sender, CancelEventArgs e)
    {
        SaveState();
        if (!Viewport.IsRunning())
            return;

        // While playing, this close is cancelled, playback is awaited to a stop and Close runs
        // again; that second pass finds nothing running and lets the form close.
        e.Cancel = true;
        await Viewport.StopAsync();
        Close();
    }

    private async void GlControl_Resize(object sender, EventArgs e)
    {
        // A null sender comes from OnBindingChanged; only a real resize copies the control's size
        // into the text boxes.
        if (sender != null)
        {
            widthTextBox.Text = glControl.Width.ToString();
            heightTextBox.Text = glControl.Height.ToString();
        }

        // Viewport stays null until the handle is created, so earlier resizes only update the text
        // boxes.
        if (Viewport == null)
            return;

        await Viewport.ResizeAsync(glControl.Width, glControl.Height);
        if (Viewport.Scene != null)
            RestoreCanvasCursorUnchecked();
    }

    private async void ProgressBar_Scroll(object sender, EventArgs e)
    {
        await Viewport.StopAsync();
        // The inverse of the mapping in RefreshView: 250 of 1000 on a 120 s replay seeks to 30 s;
        // fromBar keeps the bar where the user left it.
        Viewport.SeekTo((double)progressBar.Value / progressBar.Maximum * Viewport.GetDuration());
        RefreshView(true);
    }

    protected override bool ProcessCmdKey (ref Message message, Keys keys) {
        if (message.Msg == 0x0100) // (0x0100 == WM_KEYDOWN)

            switch (keys) {
                // Arrow key-downs hand the redraw and the viewport's editing state to
                // FeatureFlags.RunWhen; every key still goes on to the base handling.
                case Keys.Up or Keys.Down or Keys.Left or Keys.Right:

                    FeatureFlags.RunWhen(RestoreCanvasCursorUnchecked, Viewport.EditingAssets());

                    break;
            }

        return base.ProcessCmdKey(ref message, keys);
    }

    /// <summary>
    /// Viewport, when built, is disposed even when disposing is false, and base.Dispose runs even
    /// if that throws.
    /// </summary>
    protected override void Dispose (bool disposing) {
        try {
            // The designer's components are disposed only on an explicit Dispose.
            if (disposing && components != null) components.Dispose();

            Viewport?.Dispose();
        }
        finally { base.Dispose(disposing); }
    }
}
