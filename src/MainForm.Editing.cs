using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

internal sealed partial class MainForm
{
    private LevelEditorSettings Settings => AppState.session.levelEditor;

    internal PlaybackController Player => playbackController;

    internal Entry CurrentLevel => selectionRequest.GetHash();

    /// <summary>
    /// The open file's options; null for a level that was never saved.
    /// </summary>
    private SelectionOptions Edi => selectionRequest.Items;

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

    private SelectionRequest CreateRequest(string path)
    {
        return new SelectionRequest(Entry.Load(path), new SelectionOptions(path));
    }

    internal SelectionRequest CreateSelection(string path) => CreateRequest(path);

    internal void ShowSelection(SelectionRequest request) => LoadProject(request);

    internal void Open(string path) => LoadProject(CreateRequest(path));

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
    private void ApplyEntries(HashGroup<Entry> group)
    {
        entries.Add(group.GetValue());
    }

    private void InitializeView()
    {
        viewController.SetZoom(1d);
    }

    private void OnViewChanged()
    {
        ZoomLabel.Text = viewController.GetZoom().ToString();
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
        Text = titleLngArray[0] + (Edi == null ? string.Empty : Path.GetFileName(Edi.wa()));
    }

    private void UpdateButtons()
    {
        stopButton.Enabled = Player.IsActive();
    }

    private void UpdateMenus() => throw new NotImplementedException();

    private void UpdateLabels()
    {
        StatusLabel.Text = string.Empty;
    }

    private void UpdateLists() => throw new NotImplementedException();

    /// <summary>
    /// Every tool forgets the previous level, then the current tool starts again.
    /// </summary>
    private void ResetEditing()
    {
        foreach (IInputHandler document in _documents)
        {
            document.Reset();
        }
        _document.Activate();
    }

    /// <summary>
    /// Nothing can be edited yet, so there is nothing to confirm.
    /// </summary>
    private bool ConfirmClose() => true;

    private void PrepareClose()
    {
        _document?.Deactivate();
        reportBuilder?.Dispose();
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

    private void RefreshView(object sender, EventArgs e) => throw new NotImplementedException();
}
