/// <summary>
/// Holds layout and window settings as private fields with starting values, such as a black
/// background, a scroll step of 0.02 and a zoom level of 5. Only three are reachable from outside,
/// through plain get/set properties: the render settings, the window size (800 by 600 to start) and
/// the window state. The remaining fields have no accessor in this class.
/// </summary>
internal sealed class LayoutSettings {
    private Color backColor = Color.Black;
    private bool showGrid;
    private bool showLabels;
    private bool showToolbar = true;
    private bool showStatus = true;
    private bool showSidebar = true;
    private double scrollStep = 0.02;
    private bool smoothZoom = true;
    private Color accentColor = Color.Green;
    private bool lockLayout;
    private bool showHints;
    private int panelWidth = 50;
    private int panelSpacing = 20;
    private bool compactMode;
    private RenderSettings renderSettings = new();
    private bool autoArrange = true;
    private bool snapToGrid;

    private double zoomLevel = 5;

    private bool restoreWindow;
    private FormWindowState windowState;
    private Size windowSize = new(800, 600);

    public RenderSettings ResultLayout { get => renderSettings; set => renderSettings = value; }

    public Size WindowSize { get => windowSize; set => windowSize = value; }

    public FormWindowState WindowState { get => windowState; set => windowState = value; }
}
