/*
 * The main window of a level editor: it loads levels into an OpenTK GL viewport, runs them through
 * the player, and saves its window state when closed. Both constructors build the controls and the
 * binder, then start LoadLevel, which waits on viewportReady before it touches the renderer or the
 * tools. During a run, PreFilterMessage takes key messages out of the normal flow and records them
 * through KeyboardNative. TogglePlayback starts, pauses or resumes a run and restores the editing
 * view afterwards. Closing is put off while the player is active, and the window is closed again
 * once it stops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using OpenTK.WinForms;

/// <summary>
/// メインウィンドウ。
/// </summary>
internal sealed partial class MainForm : FormBase, IMessageFilter
{
    #region フィールド

    /// <summary>
    /// Win32 message ids for key down and key up, compared with Message.Msg in PreFilterMessage.
    /// </summary>
    private const int WM_KEYDOWN = 0x100;
    private const int WM_KEYUP = 0x101;

    /// <summary>
    /// The active input handler; LoadLevel calls Deactivate on it after every load, so it must be
    /// set before the first load completes.
    /// </summary>
    internal IInputHandler currentTool;
    /// <summary>
    /// Request of the open level; null until the first load, and LoadLevel checks it for null to
    /// tell whether any level is open yet.
    /// </summary>
    SelectionRequest selectionRequest;
    /// <summary>
    /// Receives the level and the rendering settings on each load and is passed to the player for a
    /// run; Dispose releases it.
    /// </summary>
    internal GlRenderer renderer;
    internal IInputHandler[] tools;
    List<string> recentPaths;
    /// <summary>
    /// Set back to false on every load.
    /// </summary>
    bool levelChanged;
    ReportBuilder graphicsFile;
    int valueA;
    int valueB;
    string lastText;
    int valueC;
    bool flagA;
    bool flagB;
    bool flagC;
    Bounds boundsA;
    int valueD;
    int valueE;
    int valueF;
    int valueG;
    int valueH;
    int valueI;
    int valueJ;
    bool flagD;
    Bounds boundsB;
    bool flagE;
    Bounds? boundsC;
    float pointX;
    float pointY;
    Bounds? boundsD;
    bool flagF;
    /// <summary>
    /// Replaced with a new instance on every load; TogglePlayback compares its saved copy against
    /// this field to detect a load during a run.
    /// </summary>
    ViewController viewController;
    /// <summary>
    /// Assigned in both constructors after SetUpControls; it handles full screen and hides or shows
    /// the toolbars around a run.
    /// </summary>
    readonly ControlBinder binder;
    ISeriesBase.Node seriesNode;
    LookupKey lookupKey;

    internal MenuStrip MenuBar;
    internal ToolStripMenuItem fileMenu;
    internal ToolStripMenuItem viewMenu;
    internal ToolStripMenuItem windowsMenu;
    internal ToolStripMenuItem menuItem4;
    internal ToolStripMenuItem menuItem5;
    internal ToolStripMenuItem menuItem6;
    internal GLControl GlViewport;
    internal System.Windows.Forms.OpenFileDialog OpenFileDialog;
    internal MenuItemGroup menuGroup1;
    internal CommandMenuItem newMenuItem;
    internal CommandMenuItem openMenuItem;
    internal CommandMenuItem saveMenuItem;
    internal CommandMenuItem saveAsMenuItem;
    internal CommandMenuItem levelInfoMenuItem;
    internal CommandMenuItem fullScreenMenuItem;
    internal CommandMenuItem replayManagerMenuItem;
    internal StatusStrip StatusBar;
    internal ToolStripStatusLabel levelNameLabel;
    internal System.Windows.Forms.SaveFileDialog SaveFileDialog;
    internal ToolStripPanel toolStripPanel1;
    internal CommandMenuItem levelManagerMenuItem;
    internal ToolStripMenuItem menuItem7;
    internal CommandMenuItem optionsMenuItem;
    internal CommandMenuItem aboutMenuItem;
    internal ContextMenuStrip contextMenu1;
    internal ToolStripMenuItem menuItem8;
    internal CommandMenuItem commandItem11;
    internal ToolStripMenuItem menuItem9;
    internal ToolStripMenuItem menuItem10;
    internal ToolStripMenuItem menuItem11;
    internal ToolStripMenuItem menuItem12;
    internal ToolStripMenuItem menuItem13;
    internal CommandMenuItem commandItem12;
    internal ToolStripMenuItem menuItem14;
    internal ToolStripMenuItem menuItem15;
    internal ToolStripMenuItem menuItem16;
    internal ToolStripMenuItem menuItem17;
    internal ToolStripMenuItem menuItem18;
    internal ToolStripMenuItem menuItem19;
    internal ToolStripMenuItem menuItem20;
    internal ToolStripMenuItem menuItem21;
    internal CommandMenuItem commandItem13;
    internal ToolStripMenuItem menuItem22;
    internal ToolStripMenuItem menuItem23;
    internal ToolStripMenuItem menuItem24;
    internal ToolStripMenuItem menuItem25;
    internal ToolStripMenuItem menuItem26;
    internal ToolStripMenuItem menuItem27;
    internal ToolStripMenuItem menuItem28;
    internal ToolStripMenuItem menuItem29;
    internal ToolStripMenuItem menuItem30;
    internal ToolStripMenuItem menuItem31;
    internal ToolStripMenuItem menuItem32;
    internal ToolStrip MainToolBar;
    internal ToolStripButton newButton;
    internal ToolStripButton openButton;
    internal ToolStripButton saveButton;
    internal ToolStripButton toolButton4;
    internal ToolStripSeparator separator1;
    internal ToolStripButton toolButton5;
    internal ToolStripButton toolButton6;
    internal ToolStripSeparator separator2;
    internal ToolStripButton toolButton7;
    internal ToolStripButton toolButton8;
    internal ToolStripSeparator separator3;
    internal ToolStripTextBox textBox1;
    internal ToolStripLabel label1;
    internal ToolStripSeparator separator4;
    internal ToolStripLabel label2;
    internal ToolStripTextBox textBox2;
    internal ToolStripSeparator separator5;
    internal ToolStripLabel label3;
    internal ToolStripComboBox comboBox1;
    internal ToolStripSeparator separator6;
    internal ToolStripLabel label4;
    internal ToolStripComboBox comboBox2;
    internal ToolStrip EditToolBar;
    internal ToolStripButton toolButton9;
    internal ToolStripSeparator separator7;
    internal ToolStripStatusLabel graphicsErrorLabel;
    internal ToolStripButton toolButton10;
    internal ToolStripButton toolButton11;
    internal ToolStripButton toolButton12;
    internal ToolStripButton toolButton13;
    internal ToolStripButton toolButton14;
    internal ToolStripButton toolButton15;
    internal ToolStripButton toolButton16;
    internal ToolStripButton toolButton17;
    internal ToolStripButton toolButton18;
    internal ToolStripButton toolButton19;
    internal ToolStripButton toolButton20;
    internal ToolStripButton toolButton21;
    internal ToolStripSeparator separator8;
    internal ToolStripMenuItem menuItem33;
    internal ToolStripStatusLabel statusLabel3;
    internal ToolStripMenuItem menuItem34;
    internal ToolStripButton toolButton22;
    internal ToolStripMenuItem menuItem35;
    internal ToolStripMenuItem menuItem36;
    internal ToolStripMenuItem menuItem37;
    private IContainer components;
    private ToolStripButton toolButton23;
    private ToolStripButton toolButton24;
    private ToolStripSeparator separator9;
    private ToolStripSeparator separator10;
    private ToolStripMenuItem menuItem38;
    private ToolStripMenuItem menuItem39;
    private ToolStripSeparator separator11;
    private ToolStripMenuItem menuItem40;
    private ToolStripButton toolButton25;
    private ToolStripButton toolButton26;
    private ToolStripMenuItem menuItem41;
    private ToolStripMenuItem menuItem42;
    private ToolStripButton toolButton27;
    private ToolStripMenuItem menuItem43;
    private ToolStripMenuItem menuItem44;
    private System.Windows.Forms.SaveFileDialog saveFileDialog2;
    private ToolStripMenuItem menuItem45;
    private ToolStripMenuItem menuItem46;
    private ToolStripMenuItem menuItem47;
    private ToolStripMenuItem menuItem48;
    private ToolStripMenuItem menuItem49;
    internal CommandMenuItem commandItem14;
    internal ToolStripButton toolButton28;
    private ToolStripLabel label5;
    /// <summary>
    /// Cleared on load, refreshed by the run's timer, and left showing the final time when a run
    /// ends.
    /// </summary>
    private ToolStripLabel timeLabel;
    private ToolStripDropDownButton recentFilesButton;
    private ToolStripSeparator separator12;
    private ToolStripMenuItem menuItem50;
    private ToolStripButton toolButton29;
    private ToolStripSeparator separator13;
    private ToolStripLabel label6;
    private ToolStripTextBox textBox3;
    private ToolStripButton toolButton30;
    private ToolStripButton toolButton31;
    private System.Windows.Forms.OpenFileDialog openFileDialog2;
    private ToolStripMenuItem menuItem51;
    private ToolStripMenuItem menuItem52;
    private ToolStripMenuItem menuItem53;
    internal ToolStripMenuItem menuItem54;
    private ToolStripSeparator separator14;
    private OptionMenuItem optionItem1;
    private OptionMenuItem optionItem2;
    private OptionMenuItem optionItem3;
    private OptionMenuItem optionItem4;
    internal OptionMenuItem optionItem5;
    private ToolStripSeparator separator15;
    private OptionMenuItem optionItem6;
    private ToolStripMenuItem menuItem55;
    private ToolStripMenuItem menuItem56;
    internal ToolStripMenuItem menuItem57;
    private ToolStripMenuItem menuItem58;
    private ToolStrip viewToolBar;
    internal ToolStripLabel ZoomLabel;
    private ToolStripSeparator separator16;
    private ToolStripButton playButton;
    private ToolStripButton stopButton;
    private ToolStripButton zoomInButton;
    private ToolStripMenuItem menuItem59;
    private ToolStripMenuItem menuItem60;
    private ToolStripSeparator separator17;
    private ToolStripMenuItem menuItem61;
    private ToolStripMenuItem menuItem62;
    private ToolStripMenuItem menuItem63;
    private ToolStripMenuItem menuItem64;
    private ToolStripMenuItem menuItem65;
    internal ToolStripButton zoomOutButton;
    private ToolStripMenuItem menuItem66;
    private ToolStripMenuItem menuItem67;
    private ToolStripMenuItem menuItem68;

    /// <summary>
    /// Readonly, so one list instance lasts for the whole life of the form.
    /// </summary>
    readonly List<Entry> openedLevels = new List<Entry>();
    bool renewed = true;
    bool updImg = true;
    bool updSlow = true;
    bool visible = true;
    bool updInfo = true;
    bool updMenu = true;
    bool updTitle = true;
    /// <summary>
    /// Emptied as the last step of each load.
    /// </summary>
    List<Bounds> selectedBounds = new List<Bounds>();
    StrokeStyle strokeStyle = StrokeStyle.CreateDefault();
    /// <summary>
    /// Handed to the player together with the renderer on each run.
    /// </summary>
    readonly RenderShape renderShape = new RenderShape();

    /// <summary>
    /// 非同期タスク実行時に使う。
    /// </summary>
    readonly TaskCompletionSource<bool> viewportReady = new TaskCompletionSource<bool>();

    /// <summary>
    /// Field initializers run before either constructor body, so the playback settings are taken
    /// from AppState.session before InitializeComponent.
    /// </summary>
    readonly PlaybackController playbackController = new PlaybackController() { Settings = AppState.session.levelEditor.PlaybackSettings };

    #endregion フィールド

    /// <summary>
    /// 実行パス指定のコンストラクタ。
    /// </summary>
    /// <param name="path">実行パス</param>
    internal MainForm(string path)
    {
        // The controls must exist before SetUpControls and the binder use them. LoadLevel is async
        // void and suspends on viewportReady, so unless the viewport is already ready the
        // constructor returns before the level is applied.
        InitializeComponent();
        SetUpControls();
        binder = CreateBinder();
        SelectionRequest request = CreateRequest(path);
        LoadLevel(request);
    }

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public MainForm()
    {
        InitializeComponent();
        SetUpControls();
        binder = CreateBinder();
        // mainForm_FormClosing stores the open level's path in StartPath, so the last level
        // reopens here; with no saved path a default request is used.
        SelectionRequest request = Settings.StartPath != null
            ? CreateRequest(Settings.StartPath)
            : CreateDefaultRequest();
        LoadLevel(request);
    }

    #region 文言定数

    /// <summary>
    /// 文言配列。
    /// </summary>
    private static readonly string[] titleLngArray = new string[]{ Strings.Get(1873283995), Strings.Get(1873282959), Strings.Get(1873282707),
                                                                   Strings.Get(1873282726), Strings.Get(1873282745), Strings.Get(1873282764),
                                                                   Strings.Get(1873282752), Strings.Get(1873283037), Strings.Get(1873283024), };

    #endregion

    /// <summary>
    /// 再生中のキー入力を捕捉した場合、true を返す。
    /// </summary>
    /// <param name="m">メッセージ</param>
    /// <returns>通常処理に回すなら false を返す。</returns>
    public bool PreFilterMessage(ref Message m)
    {
        // Outside a run every message passes through untouched.
        if (!Player.IsRunning()) return false;
        // Only key messages aimed at the form itself or at one of its child windows are taken.
        if ((m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP)
            && (m.HWnd == Handle || NativeMethods.IsChild(Handle, m.HWnd)))
        {
            // Called once for each key message that passes the check, key down and key up alike.
            Player.CountUp();

            // For WM_KEYDOWN and WM_KEYUP, WParam holds the virtual-key code, which maps directly
            // onto the Keys enum without modifier bits. The run reads the keys from the state kept
            // here.
            var key = (Keys)(int)m.WParam;
            KeyboardNative.SetKey(key, m.Msg == WM_KEYDOWN);
            // With HandleKeys off, the key state is still recorded, but the message goes on to
            // normal handling through the final return false.
            if (Player.Settings.HandleKeys)
            {
                if (m.Msg == WM_KEYDOWN)
                {
                    // Only a key down triggers these actions: Enter zooms in, Escape zooms out and
                    // F11 toggles full screen; the key ups of these keys are still swallowed.
                    switch (key)
                    {
                        case Keys.Enter:
                            zoom_inButton_Click(null, null);
                            break;
                        case Keys.Escape:
                            zoom_outButton_Click(null, null);
                            break;
                        case Keys.F11:
                            binder.ToggleFullScreen();
                            break;
                    }
                }
                // Returning true removes the message from dispatch, so no control sees the key
                // while the run handles keys.
                return true;
            }
        }
        return false;
    }

    #region 開閉

    /// <summary>
    /// リソースを解放する。
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // components are released only when disposing is true, while the renderer is released in
        // either case; the finally block makes sure base.Dispose runs even if one of these throws.
        try
        {
            if (disposing && components != null)
                components.Dispose();
            if (renderer != null)
                renderer.Dispose();
        }
        finally { base.Dispose(disposing); }
    }

    /// <summary>
    /// 閉じる前の確認と設定の保存。
    /// </summary>
    /// <param name="eArg">キャンセル機能を持つイベント引数</param>
    private async void mainForm_FormClosing(CancelEventArgs eArg)
    {
        // The close is cancelled while the player is active and retried after it stops, so the
        // question below is asked once, on the second pass.
        if (Player.IsActive())
        {
            eArg.Cancel = true;
            await Player.StopAsync();
            Close();
            return;
        }
        // A declined confirmation cancels the close, yet the window settings below are still
        // written.
        if (!ConfirmClose())
            eArg.Cancel = true;
        else
            PrepareClose();
        // The size is stored only in the Normal state, so a maximized or minimized size never
        // replaces the restored size.
        if (WindowState == FormWindowState.Normal)
            Settings.WindowSize = Size;
        Settings.WindowState = WindowState;
        // With no level file open this stores null, and the next parameterless start then uses the
        // default request.
        Settings.StartPath = LevelFile?.GetFullPath();
    }

    #endregion 開閉

    /// <summary>
    /// 再生を止める。
    /// </summary>
    private async void StopPlayback()
    {
        // The player is stopped only if it is active. The toolbars are shown again only when the
        // settings hide them during a run.
        if (Player.IsActive())
            await Player.StopAsync();
        if (Settings.PlaybackSettings.HideToolbars)
            binder.ShowToolbars();
    }

    /// <summary>
    /// 指定の要求でレベルを開く。
    /// </summary>
    /// <param name="request">読込要求</param>
    private async void LoadLevel(SelectionRequest request)
    {
        // The renderer and the tools exist only once the viewport has its handle.
        await WaitForReadyAsync();
        // A file that was not a level leaves the open level alone; with none open, a new one
        // starts.
        if (request == null && selectionRequest != null)
            return;
        // For example, the first load with a null request gets CreateDefaultRequest, and that
        // request then becomes the open one.
        selectionRequest = request ??= CreateDefaultRequest();
        levelChanged = false;
        // Files are remembered only for requests that carry items.
        if (request.Items is not null)
            RememberOpenedFile(new HashGroup<Entry>(request.Items, request.GetEntry()));
        // The player is reset before a new view is built, so a finished run's state does not carry
        // over to the new level.
        await Player.ResetAsync();

        timeLabel.Text = string.Empty;
        // The new controller works on CurrentLevel and calls OnViewChanged when the view changes.
        viewController = new ViewController(new Coefficients(), CurrentLevel, Settings.RenderingSettings, OnViewChanged);
        InitializeView();
        renderer.Apply(CurrentLevel);
        renderer.Apply(Settings.RenderingSettings);
        // The level's bounds are recomputed before CenterView runs.
        CurrentLevel.UpdateBounds();
        viewController.CenterView();

        // ラベル等の付箋を整理する。
        recentFilesButton.Text = string.Empty;
        recentFilesButton.DropDownItems.Clear();
        UpdateTitle();
        UpdateButtons();
        UpdateMenus();
        UpdateLabels();
        UpdateLists();
        // The tool is deactivated and editing is reset only after the view and the UI have been
        // rebuilt for the new level.
        currentTool.Deactivate();
        ResetEditing();
        selectedBounds.Clear();
    }

    /// <summary>
    /// 準備が整うまで待機する。
    /// </summary>
    private async Task WaitForReadyAsync()
    {
        await viewportReady.Task;
    }

    /// <summary>
    /// 再生の開始、一時停止、再開を切り替える。
    /// </summary>
    private async void TogglePlayback()
    {
        // Three cases in order: a paused run resumes, a running run pauses, and otherwise a new
        // run starts and this call awaits it to the end.
        if (Player.IsPaused())
        {
            Player.SetState(PlaybackState.Playing);
            UpdateUiForPlaying();
            return;
        }
        if (Player.IsRunning())
        {
            Player.SetState(PlaybackState.Paused);
            UpdateUiForStopped();
            return;
        }
        if (Settings.PlaybackSettings.HideToolbars)
            binder.HideToolbars();
        UpdateUiForPlaying();

        // The timer fires every 25 ms, about 40 times a second, on a thread-pool thread.
        // BeginInvoke moves each time update onto the UI thread.
        var timer = new System.Timers.Timer(25d);
        Action showTime = () => UpdateTimeDisplay();
        timer.Elapsed += (_, _) => BeginInvoke(showTime);
        timer.Start();
        FeatureFlags.IsEnabled = false;

        // The current zoom is saved so the editing view can get it back once the run ends. The
        // run's view is kept here, as a level loaded during the run brings a view of its own.
        ViewController view = viewController;
        double previousZoom = view.GetZoom();
        // Only in Default zoom mode is the stored run zoom applied. For example, with an editing
        // zoom of 1.0 and a stored zoom of 2.0, the run starts at 2.0; if the user zooms to 3.0
        // during the run, 3.0 is saved for the next run and the view goes back to 1.0.
        if (Settings.PlaybackSettings.ZoomMode == ZoomMode.Default)
            view.SetZoom(Settings.PlaybackSettings.Zoom);
        // Awaited until the run ends. Calls to this method while the run is active take the pause
        // and resume branches above.
        await Player.PlayAsync(CurrentLevel, renderShape, renderer, view, OnPlaybackFrame);
        if (Settings.PlaybackSettings.ZoomMode == ZoomMode.Default)
        {
            Settings.PlaybackSettings.Zoom = view.GetZoom();
            view.SetZoom(previousZoom);
        }
        timer.Stop();

        // Shows the final time with three decimals; for a run that ends as Finished, an extra text
        // is appended. After a level load the cleared time is left to the new level.
        if (view == viewController)
        {
            timeLabel.Text = Formatter.FormatTime(Player.GetLastResult().Time.ToSeconds(), 3);
            if (Player.GetLastResult().Kind == ShapeKind.Finished)
                timeLabel.Text += Strings.Get(1873282714);
        }
        // Redraws after the run so the view shows the editing state again.
        RefreshView(null, null);
        UpdateUiForStopped();
        // The stop button stays disabled until a new run enables it.
        stopButton.Enabled = false;
        if (Settings.PlaybackSettings.HideToolbars)
            binder.ShowToolbars();
    }
}
