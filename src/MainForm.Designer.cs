using System;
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
        levelNameLabel = new ToolStripStatusLabel();
        graphicsErrorLabel = new ToolStripStatusLabel();
        ZoomLabel = new ToolStripLabel();
        timeLabel = new ToolStripLabel();
        stopButton = new ToolStripButton("Stop") { Enabled = false };
        recentFilesButton = new ToolStripDropDownButton();
        fileMenu = new ToolStripMenuItem("File");
        viewMenu = new ToolStripMenuItem("View");
        windowsMenu = new ToolStripMenuItem("Windows");
        newMenuItem = new CommandMenuItem { Text = "New", ShortcutKeys = Keys.Control | Keys.N };
        openMenuItem = new CommandMenuItem { Text = "Open", ShortcutKeys = Keys.Control | Keys.O };
        saveMenuItem = new CommandMenuItem { Text = "Save", ShortcutKeys = Keys.Control | Keys.S };
        saveAsMenuItem = new CommandMenuItem { Text = "Save as" };
        levelInfoMenuItem = new CommandMenuItem { Text = "Level info" };
        fullScreenMenuItem = new CommandMenuItem { Text = "Full screen", ShortcutKeys = Keys.F11 };
        replayManagerMenuItem = new CommandMenuItem { Text = "Replay manager" };
        levelManagerMenuItem = new CommandMenuItem { Text = "Level manager" };
        optionsMenuItem = new CommandMenuItem { Text = "Options" };
        aboutMenuItem = new CommandMenuItem { Text = "About" };
        newButton = new ToolStripButton("New");
        openButton = new ToolStripButton("Open");
        saveButton = new ToolStripButton("Save");
        playButton = new ToolStripButton("Play");
        zoomInButton = new ToolStripButton("Zoom in");
        zoomOutButton = new ToolStripButton("Zoom out");
        GlViewport = new GLControl { Dock = DockStyle.Fill };
        OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
        SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
        SuspendLayout();
        fileMenu.DropDownItems.AddRange(new ToolStripItem[] { newMenuItem, openMenuItem, saveMenuItem, saveAsMenuItem, levelInfoMenuItem });
        viewMenu.DropDownItems.Add(fullScreenMenuItem);
        windowsMenu.DropDownItems.AddRange(new ToolStripItem[] { replayManagerMenuItem, levelManagerMenuItem, optionsMenuItem, aboutMenuItem });
        MenuBar.Items.AddRange(new ToolStripItem[] { fileMenu, viewMenu, windowsMenu });
        MainToolBar.Items.AddRange(new ToolStripItem[] { newButton, openButton, saveButton });
        // One button per tool, in the order of tools.
        foreach (string caption in new[] { "Pan", "Move polygon", "Delete vertices", "Add polygon", "Scale polygon", "Join polygons", "Add object", "Reload from file" })
            EditToolBar.Items.Add(caption, null, (sender, e) => SelectTool(tools[EditToolBar.Items.IndexOf((ToolStripItem)sender)]));
        viewToolBar.Items.AddRange(new ToolStripItem[] { playButton, stopButton, zoomInButton, zoomOutButton, ZoomLabel, timeLabel, recentFilesButton });
        newMenuItem.Click += (sender, e) => NewLevel();
        newButton.Click += (sender, e) => NewLevel();
        openMenuItem.Click += (sender, e) => OpenLevel();
        openButton.Click += (sender, e) => OpenLevel();
        saveMenuItem.Click += (sender, e) => Save();
        saveButton.Click += (sender, e) => Save();
        saveAsMenuItem.Click += (sender, e) => SaveAs();
        levelInfoMenuItem.Click += (sender, e) => new ResultsForm(CurrentLevel, LevelFile).ShowDialog(this);
        fullScreenMenuItem.Click += (sender, e) => binder.ToggleFullScreen();
        replayManagerMenuItem.Click += (sender, e) => Startup.ShowWindow(new DuplicateFileForm());
        levelManagerMenuItem.Click += (sender, e) => Startup.ShowWindow(new SearchForm());
        optionsMenuItem.Click += (sender, e) => new OptionsForm().ShowDialog(this);
        aboutMenuItem.Click += (sender, e) => new AboutForm().ShowDialog(this);
        playButton.Click += (sender, e) => TogglePlayback();
        stopButton.Click += (sender, e) => StopPlayback();
        zoomInButton.Click += zoom_inButton_Click;
        zoomOutButton.Click += zoom_outButton_Click;
        StatusBar.Items.AddRange(new ToolStripItem[] { levelNameLabel, graphicsErrorLabel });
        GlViewport.HandleCreated += GlViewport_HandleCreated;
        GlViewport.Paint += RefreshView;
        GlViewport.Resize += (sender, e) => InitializeView();
        // The tools take Tab and the arrows, which would otherwise move the focus.
        GlViewport.PreviewKeyDown += (sender, e) => e.IsInputKey = e.KeyCode == Keys.Tab || e.KeyCode >= Keys.Left && e.KeyCode <= Keys.Down;
        GlViewport.KeyDown += (sender, e) => OnInput(() => currentTool.HandleKey(e));
        GlViewport.MouseMove += (sender, e) => OnInput(() => currentTool.HandleElement(viewController.ToLevel(e.Location)));
        GlViewport.MouseDown += (sender, e) => OnInput(() =>
        {
            GlViewport.Focus();
            currentTool.HandleElement(viewController.ToLevel(e.Location));
            currentTool.HandleMouse(e);
        });
        GlViewport.MouseWheel += (sender, e) => (e.Delta > 0 ? (EventHandler)zoom_inButton_Click : zoom_outButton_Click)(sender, e);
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
        renderer = new GlRenderer(GlViewport, Settings.RenderingSettings);
        tools = new IInputHandler[]
        {
            new LevelSource(this), new ItemEditor(this), new GroupEditor(this), new PlotController(this),
            new SeriesControl(this), new GeometryOperations(this), new ConfigurableLayer(this), new LevelLoader(this)
        };
        currentTool = tools[0];
        LoadGraphics();
        viewportReady.TrySetResult(true);
    }
}
