using System.ComponentModel;
using BrightIdeasSoftware;
using OpenTK.WinForms;
using Button = System.Windows.Forms.Button;

internal sealed partial class ViewerForm
{
    private void InitializeComponent()
    {
        components = new Container();
        topPanel = new Panel { Dock = DockStyle.Top, Height = 45 };
        startButton = new Button { Text = "Play", Dock = DockStyle.Left };
        stopButton = new Button { Text = "Stop", Dock = DockStyle.Left, Enabled = false };
        progressBar = new MouseWheelTrackBar { Dock = DockStyle.Fill, Maximum = 1000, TickStyle = TickStyle.None };
        statusLabel = new Label { Dock = DockStyle.Right, TextAlign = ContentAlignment.MiddleCenter };
        middlePanel = new Panel { Dock = DockStyle.Right, Width = 220 };
        selectionListBox = new ListBox { Dock = DockStyle.Top, Height = 120 };
        resultsListView = new SafeListView { Dock = DockStyle.Fill };
        nameColumn = new OLVColumn { AspectName = nameof(ItemModel.Name), Text = "Name", Width = 130 };
        valueColumn = new OLVColumn { AspectName = nameof(ItemModel.Time), Text = "Time", Width = 70 };
        StatusBar = new Panel { Dock = DockStyle.Bottom, Height = 24 };
        hintLabel = new Label { Dock = DockStyle.Fill };
        // The size boxes exist before the control that reports its size into them.
        widthTextBox = new ParsedDoubleSetting { Dock = DockStyle.Right, ReadOnly = true, Width = 60 };
        heightTextBox = new ParsedDoubleSetting { Dock = DockStyle.Right, ReadOnly = true, Width = 60 };
        canvasPanel = new MouseWheelPanel { Dock = DockStyle.Fill };
        glControl = new GLControl { Dock = DockStyle.Fill };
        SuspendLayout();
        // Docked last-added-first: the bar fills what the buttons and the time leave.
        topPanel.Controls.Add(progressBar);
        topPanel.Controls.Add(statusLabel);
        topPanel.Controls.Add(stopButton);
        topPanel.Controls.Add(startButton);
        resultsListView.Columns.AddRange(new ColumnHeader[] { nameColumn, valueColumn });
        middlePanel.Controls.Add(resultsListView);
        middlePanel.Controls.Add(selectionListBox);
        StatusBar.Controls.Add(hintLabel);
        StatusBar.Controls.Add(widthTextBox);
        StatusBar.Controls.Add(heightTextBox);
        canvasPanel.Controls.Add(glControl);
        Controls.Add(canvasPanel);
        Controls.Add(middlePanel);
        Controls.Add(topPanel);
        Controls.Add(StatusBar);
        startButton.Click += StartButton_Click;
        stopButton.Click += StopButton_Click;
        progressBar.Scroll += ProgressBar_Scroll;
        selectionListBox.SelectedIndexChanged += SelectionListBox_SelectedIndexChanged;
        glControl.Resize += GlControl_Resize;
        FormClosing += Form_Closing;
        Size = Settings.WindowSize;
        WindowState = Settings.WindowState;
        ResumeLayout(false);
        PerformLayout();
    }
}
