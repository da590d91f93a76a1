using System.Collections.Generic;
using System.ComponentModel;
using OpenTK.WinForms;

internal sealed partial class MainForm
{
    private void InitializeComponent()
    {
        components = new Container();
        MenuBar = new MenuStrip();
        MainToolBar = new ToolStrip();
        EditToolBar = new ToolStrip();
        viewToolBar = new ToolStrip();
        StatusBar = new StatusStrip();
        StatusLabel = new ToolStripStatusLabel();
        ZoomLabel = new ToolStripLabel();
        timeLabel = new ToolStripLabel();
        stopButton = new ToolStripButton { Enabled = false };
        dropDownButton1 = new ToolStripDropDownButton();
        GlViewport = new GLControl { Dock = DockStyle.Fill };
        OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
        SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
        SuspendLayout();
        viewToolBar.Items.AddRange(new ToolStripItem[] { stopButton, ZoomLabel, timeLabel, dropDownButton1 });
        StatusBar.Items.Add(StatusLabel);
        GlViewport.HandleCreated += GlViewport_HandleCreated;
        // Docked last-added-first: the viewport fills what the bars leave.
        Controls.Add(GlViewport);
        Controls.Add(viewToolBar);
        Controls.Add(EditToolBar);
        Controls.Add(MainToolBar);
        Controls.Add(MenuBar);
        Controls.Add(StatusBar);
        MainMenuStrip = MenuBar;
        FormClosing += (sender, e) => mainForm_FormClosing(e);
        FormClosed += (sender, e) => Application.RemoveMessageFilter(this);
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// The renderer needs the viewport's handle; the tools read the renderer once, so they are
    /// built after it. Then the editor is ready.
    /// </summary>
    private void GlViewport_HandleCreated(object sender, System.EventArgs e)
    {
        _project = new GlRenderer(GlViewport, Settings.RenderingSettings);
        _documents = new IInputHandler[]
        {
            new LevelSource(this), new ItemEditor(this), new GroupEditor(this), new PlotController(this),
            new SeriesControl(this), new GeometryOperations(this), new ConfigurableLayer(this), new LevelLoader(this)
        };
        _document = _documents[0];
        tcsRefreeze.TrySetResult(true);
    }
}
