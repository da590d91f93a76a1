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
        StatusLabel = new ToolStripStatusLabel();
        statusLabel2 = new ToolStripStatusLabel();
        ZoomLabel = new ToolStripLabel();
        timeLabel = new ToolStripLabel();
        stopButton = new ToolStripButton("Stop") { Enabled = false };
        dropDownButton1 = new ToolStripDropDownButton();
        menuItem1 = new ToolStripMenuItem("File");
        menuItem2 = new ToolStripMenuItem("View");
        menuItem3 = new ToolStripMenuItem("Windows");
        commandItem1 = new CommandMenuItem { Text = "New", ShortcutKeys = Keys.Control | Keys.N };
        commandItem2 = new CommandMenuItem { Text = "Open", ShortcutKeys = Keys.Control | Keys.O };
        commandItem3 = new CommandMenuItem { Text = "Save", ShortcutKeys = Keys.Control | Keys.S };
        commandItem4 = new CommandMenuItem { Text = "Save as" };
        commandItem5 = new CommandMenuItem { Text = "Level info" };
        commandItem6 = new CommandMenuItem { Text = "Full screen", ShortcutKeys = Keys.F11 };
        commandItem7 = new CommandMenuItem { Text = "Replay manager" };
        commandItem8 = new CommandMenuItem { Text = "Level manager" };
        commandItem9 = new CommandMenuItem { Text = "Options" };
        commandItem10 = new CommandMenuItem { Text = "About" };
        toolButton1 = new ToolStripButton("New");
        toolButton2 = new ToolStripButton("Open");
        toolButton3 = new ToolStripButton("Save");
        toolButton32 = new ToolStripButton("Play");
        toolButton33 = new ToolStripButton("Zoom in");
        toolButton34 = new ToolStripButton("Zoom out");
        GlViewport = new GLControl { Dock = DockStyle.Fill };
        OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
        SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
        SuspendLayout();
        menuItem1.DropDownItems.AddRange(new ToolStripItem[] { commandItem1, commandItem2, commandItem3, commandItem4, commandItem5 });
        menuItem2.DropDownItems.Add(commandItem6);
        menuItem3.DropDownItems.AddRange(new ToolStripItem[] { commandItem7, commandItem8, commandItem9, commandItem10 });
        MenuBar.Items.AddRange(new ToolStripItem[] { menuItem1, menuItem2, menuItem3 });
        MainToolBar.Items.AddRange(new ToolStripItem[] { toolButton1, toolButton2, toolButton3 });
        // One button per tool, in the order of _documents.
        foreach (string caption in new[] { "Pan", "Move polygon", "Delete vertices", "Add polygon", "Scale polygon", "Join polygons", "Add object", "Reload from file" })
            EditToolBar.Items.Add(caption, null, (sender, e) => SelectTool(_documents[EditToolBar.Items.IndexOf((ToolStripItem)sender)]));
        viewToolBar.Items.AddRange(new ToolStripItem[] { toolButton32, stopButton, toolButton33, toolButton34, ZoomLabel, timeLabel, dropDownButton1 });
        commandItem1.Click += (sender, e) => NewLevel();
        toolButton1.Click += (sender, e) => NewLevel();
        commandItem2.Click += (sender, e) => OpenLevel();
        toolButton2.Click += (sender, e) => OpenLevel();
        commandItem3.Click += (sender, e) => Save();
        toolButton3.Click += (sender, e) => Save();
        commandItem4.Click += (sender, e) => SaveAs();
        commandItem5.Click += (sender, e) => new ResultsForm(CurrentLevel, Edi).ShowDialog(this);
        commandItem6.Click += (sender, e) => binder.ToggleFullScreen();
        commandItem7.Click += (sender, e) => Startup.ShowWindow(new DuplicateFileForm());
        commandItem8.Click += (sender, e) => Startup.ShowWindow(new SearchForm());
        commandItem9.Click += (sender, e) => new OptionsForm().ShowDialog(this);
        commandItem10.Click += (sender, e) => new AboutForm().ShowDialog(this);
        toolButton32.Click += (sender, e) => TogglePlayback();
        stopButton.Click += (sender, e) => StopPlayback();
        toolButton33.Click += zoom_inButton_Click;
        toolButton34.Click += zoom_outButton_Click;
        StatusBar.Items.AddRange(new ToolStripItem[] { StatusLabel, statusLabel2 });
        GlViewport.HandleCreated += GlViewport_HandleCreated;
        GlViewport.Paint += RefreshView;
        GlViewport.Resize += (sender, e) => InitializeView();
        // The tools take Tab and the arrows, which would otherwise move the focus.
        GlViewport.PreviewKeyDown += (sender, e) => e.IsInputKey = e.KeyCode == Keys.Tab || e.KeyCode >= Keys.Left && e.KeyCode <= Keys.Down;
        GlViewport.KeyDown += (sender, e) => OnInput(() => _document.HandleKey(e));
        GlViewport.MouseMove += (sender, e) => OnInput(() => _document.HandleElement(viewController.ToLevel(e.Location)));
        GlViewport.MouseDown += (sender, e) => OnInput(() =>
        {
            GlViewport.Focus();
            _document.HandleElement(viewController.ToLevel(e.Location));
            _document.HandleMouse(e);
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
        _project = new GlRenderer(GlViewport, Settings.RenderingSettings);
        _documents = new IInputHandler[]
        {
            new LevelSource(this), new ItemEditor(this), new GroupEditor(this), new PlotController(this),
            new SeriesControl(this), new GeometryOperations(this), new ConfigurableLayer(this), new LevelLoader(this)
        };
        _document = _documents[0];
        LoadGraphics();
        tcsRefreeze.TrySetResult(true);
    }
}
