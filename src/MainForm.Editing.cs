using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

internal sealed partial class MainForm
{
    private LevelEditorSettings Settings => AppState.session.levelEditor;

    internal PlaybackController Player => playbackController;

    internal Entry CurrentLevel => selectionRequest.GetEntry();

    /// <summary>
    /// The open file's options; null for a level that was never saved.
    /// </summary>
    private SelectionOptions LevelFile => selectionRequest.Items;

    internal ViewController View => viewController;

    internal string FilePath => LevelFile?.GetFullPath();

    private void SetUpControls()
    {
        Size = Settings.WindowSize;
        WindowState = Settings.WindowState;
        Application.AddMessageFilter(this);
    }

    private ControlBinder CreateBinder()
    {
        return new ControlBinder(this, RefreshView, new List<Control> { MenuBar, MainToolBar, EditToolBar, viewToolBar, StatusBar });
    }

    /// <summary>
    /// Null, once the user is told, for a file that is not a level.
    /// </summary>
    private SelectionRequest CreateRequest(string path)
    {
        try
        {
            return new SelectionRequest(Entry.Load(path), new SelectionOptions(path));
        }
        catch (Exception e) when (e is IOException || e is InvalidDataException)
        {
            MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return null;
        }
    }

    internal SelectionRequest CreateSelection(string path) => CreateRequest(path);

    /// <summary>
    /// From the other windows; a changed level is offered for saving first, as Open does.
    /// </summary>
    internal void ShowSelection(SelectionRequest request)
    {
        if (ConfirmClose())
            LoadLevel(request);
    }

    internal void Open(string path) => ShowSelection(CreateRequest(path));

    internal Task WaitUntilReadyAsync() => WaitForReadyAsync();

    internal Task InitializeAsync() => WaitForReadyAsync();

    /// <summary>
    /// A new level, not yet saved anywhere.
    /// </summary>
    private SelectionRequest CreateDefaultRequest()
    {
        return new SelectionRequest(new Entry(), null);
    }

    /// <summary>
    /// Keeps each level opened from a file.
    /// </summary>
    private void RememberOpenedFile(HashGroup<Entry> group)
    {
        openedLevels.Add(group.GetValue());
        recentPaths ??= new List<string>();
        recentPaths.Remove(group.GetAddress().GetFullPath());
        recentPaths.Insert(0, group.GetAddress().GetFullPath());
    }

    /// <summary>
    /// Gives the viewport's size to the view; a new view starts at zoom 1.
    /// </summary>
    private void InitializeView()
    {
        if (viewController == null)
            return;
        viewController.SetViewport(GlViewport.ClientSize);
        if (viewController.GetZoom() == 0d)
            viewController.SetZoom(1d);
    }

    private void OnViewChanged()
    {
        ZoomLabel.Text = viewController.GetZoom().ToString();
        RefreshView(null, null);
    }

    private void zoom_inButton_Click(object sender, EventArgs e)
    {
        viewController.SetZoom(viewController.GetZoom() * 2d);
    }

    private void zoom_outButton_Click(object sender, EventArgs e)
    {
        viewController.SetZoom(viewController.GetZoom() / 2d);
    }

    private void UpdateTitle()
    {
        Text = titleLngArray[0] + (LevelFile == null ? string.Empty : Path.GetFileName(LevelFile.GetPath()));
    }

    private void UpdateButtons()
    {
        stopButton.Enabled = Player.IsActive();
    }

    /// <summary>
    /// Save is offered for a changed level, the current tool is checked, and a run starts only
    /// while the tool is idle (a running one can always be paused).
    /// </summary>
    private void UpdateMenus()
    {
        saveMenuItem.Enabled = saveButton.Enabled = levelChanged;
        for (int i = 0; i < tools.Length; i++)
            ((ToolStripButton)EditToolBar.Items[i]).Checked = tools[i] == currentTool;
        playButton.Enabled = Player.IsActive() || currentTool.IsReady();
    }

    private void UpdateLabels()
    {
        levelNameLabel.Text = CurrentLevel.Name;
    }

    /// <summary>
    /// The levels opened from files, the last first; each opens again from the drop-down.
    /// </summary>
    private void UpdateLists()
    {
        foreach (string path in recentPaths ?? new List<string>())
            recentFilesButton.DropDownItems.Add(Path.GetFileName(path), null, (sender, e) =>
            {
                if (ConfirmClose())
                    Open(path);
            });
    }

    /// <summary>
    /// Every tool forgets the previous level, then the current tool starts again.
    /// </summary>
    private void ResetEditing()
    {
        foreach (IInputHandler document in tools)
        {
            document.Reset();
        }
        currentTool.Activate();
    }

    /// <summary>
    /// A changed level is offered for saving; false when the user cancels, here or in the save
    /// dialog.
    /// </summary>
    private bool ConfirmClose()
    {
        if (!levelChanged)
            return true;
        switch (MessageBox.Show(this, "Save changes?", Text, MessageBoxButtons.YesNoCancel))
        {
            case DialogResult.Yes:
                return Save();
            case DialogResult.No:
                return true;
            default:
                return false;
        }
    }

    private void NewLevel()
    {
        if (ConfirmClose())
            LoadLevel(CreateDefaultRequest());
    }

    private void OpenLevel()
    {
        if (ConfirmClose() && OpenFileDialog.ShowDialog(this) == DialogResult.OK)
            Open(OpenFileDialog.FileName);
    }

    private bool Save() => LevelFile == null ? SaveAs() : Save(LevelFile.GetPath());

    private bool SaveAs()
    {
        if (SaveFileDialog.ShowDialog(this) != DialogResult.OK)
            return false;
        selectionRequest = new SelectionRequest(CurrentLevel, new SelectionOptions(SaveFileDialog.FileName));
        UpdateTitle();
        return Save(SaveFileDialog.FileName);
    }

    private bool Save(string path)
    {
        CurrentLevel.Save(path);
        levelChanged = false;
        UpdateMenus();
        return true;
    }

    /// <summary>
    /// A tool wrote into the level: it is changed and redrawn.
    /// </summary>
    internal void OnLevelEdited()
    {
        levelChanged = true;
        CurrentLevel.UpdateBounds();
        UpdateMenus();
        RefreshView(null, null);
    }

    private void SelectTool(IInputHandler tool)
    {
        currentTool.Deactivate();
        currentTool = tool;
        currentTool.Activate();
        UpdateMenus();
    }

    /// <summary>
    /// Viewport input goes to the current tool once a level is open.
    /// </summary>
    private void OnInput(Action toTool)
    {
        if (viewController == null)
            return;
        toTool();
        UpdateMenus();
    }

    /// <summary>
    /// The graphics file named in the rendering settings, when it exists; a refused one is told
    /// in the status bar, beside the level's name.
    /// </summary>
    private void LoadGraphics()
    {
        if (!File.Exists(Settings.RenderingSettings.Option3))
            return;
        try
        {
            graphicsFile = new ReportBuilder(Settings.RenderingSettings.Option3);
            renderer.Apply(graphicsFile);
        }
        catch (Exception e)
        {
            graphicsErrorLabel.Text = e.Message;
        }
    }

    private void PrepareClose()
    {
        currentTool?.Deactivate();
        graphicsFile?.Dispose();
    }

    private void UpdateUiForPlaying()
    {
        stopButton.Enabled = true;
    }

    /// <summary>
    /// A paused run can still be stopped.
    /// </summary>
    private void UpdateUiForStopped() => UpdateButtons();

    /// <summary>
    /// A tick queued before the run ended finds it over and leaves the final time alone.
    /// </summary>
    private void UpdateTimeDisplay()
    {
        if (Player.IsRunning())
            timeLabel.Text = Formatter.FormatTime(Player.GetLayout().Time.ToSeconds(), 3);
    }

    /// <summary>
    /// Called from the run's thread; the player asks again only once this frame is drawn.
    /// </summary>
    private void OnPlaybackFrame()
    {
        BeginInvoke(new Action(() =>
        {
            RefreshView(null, null);
            Player.RefreshAsync();
        }));
    }

    private void RefreshView(object sender, EventArgs e) => renderer.Draw(renderShape, viewController);
}
