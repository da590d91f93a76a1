internal sealed partial class KeyboardSettings
{
    private SimulationMode simulationMode;

    private ZoomMode zoomMode;

    private bool hideToolbars;

    private bool handleKeys;

    private bool thirdFlag;

    /// <summary>
    /// The nine key fields default to the arrow keys, X, Insert, Space and the left and right Shift
    /// keys. Each one can be reassigned through its property.
    /// </summary>
    private System.Windows.Forms.Keys upKey = System.Windows.Forms.Keys.Up;

    private System.Windows.Forms.Keys downKey = System.Windows.Forms.Keys.Down;

    private System.Windows.Forms.Keys xKey = System.Windows.Forms.Keys.X;

    private System.Windows.Forms.Keys leftKey = System.Windows.Forms.Keys.Left;

    private System.Windows.Forms.Keys rightKey = System.Windows.Forms.Keys.Right;

    private System.Windows.Forms.Keys insertKey = System.Windows.Forms.Keys.Insert;

    private System.Windows.Forms.Keys spaceKey = System.Windows.Forms.Keys.Space;

    private System.Windows.Forms.Keys leftShiftKey = System.Windows.Forms.Keys.LShiftKey;

    private System.Windows.Forms.Keys rightShiftKey = System.Windows.Forms.Keys.RShiftKey;

    /// <summary>
    /// interval and factor default to 1000 and 5. SampleRate reads interval, and Zoom reads and
    /// writes factor.
    /// </summary>
    private int interval = 1000;

    private double factor = 5;

    public KeyboardSettings()
    {
    }

    /// <summary>
    /// Copies all sixteen settings through their properties. Every one is a value type, so the copy
    /// shares no state with the original. A new setting needs its own line here, or copies keep its
    /// default.
    /// </summary>
    public KeyboardSettings(KeyboardSettings other)
    {
        dsf = other.dsf;
        dsg = other.dsg;
        dsh = other.dsh;
        dsi = other.dsi;
        dsj = other.dsj;
        dsk = other.dsk;
        dsl = other.dsl;
        dsm = other.dsm;
        dsn = other.dsn;
        dso = other.dso;
        dsp = other.dsp;
        dsq = other.dsq;
        dsr = other.dsr;
        dss = other.dss;
        dst = other.dst;
        dsu = other.dsu;
    }

    /// <summary>
    /// The properties dsf to dsu each read and write one field, in the order the fields are
    /// declared. They are the settable members that the copy constructor uses.
    /// </summary>
    public SimulationMode dsf { get => simulationMode; set => simulationMode = value; }

    public ZoomMode dsg { get => zoomMode; set => zoomMode = value; }

    public bool dsh { get => hideToolbars; set => hideToolbars = value; }

    public bool dsi { get => handleKeys; set => handleKeys = value; }

    public bool dsj { get => thirdFlag; set => thirdFlag = value; }

    public System.Windows.Forms.Keys dsk { get => upKey; set => upKey = value; }

    public System.Windows.Forms.Keys dsl { get => downKey; set => downKey = value; }

    public System.Windows.Forms.Keys dsm { get => xKey; set => xKey = value; }

    public System.Windows.Forms.Keys dsn { get => leftKey; set => leftKey = value; }

    public System.Windows.Forms.Keys dso { get => rightKey; set => rightKey = value; }

    public System.Windows.Forms.Keys dsp { get => insertKey; set => insertKey = value; }

    public System.Windows.Forms.Keys dsq { get => spaceKey; set => spaceKey = value; }

    public System.Windows.Forms.Keys dsr { get => leftShiftKey; set => leftShiftKey = value; }

    public System.Windows.Forms.Keys dss { get => rightShiftKey; set => rightShiftKey = value; }

    public int dst { get => interval; set => interval = value; }

    public double dsu { get => factor; set => factor = value; }

    /// <summary>
    /// Mode, ZoomMode, HideToolbars, HandleKeys and SampleRate are read-only views of the same
    /// fields. Setting goes through the two-letter properties.
    /// </summary>
    public SimulationMode Mode => dsf;

    public ZoomMode ZoomMode => dsg;

    public bool HideToolbars => dsh;

    public bool HandleKeys => dsi;

    public int SampleRate => dst;

    /// <summary>
    /// JsonIgnore keeps the factor from being written a second time under Zoom, since dsu already
    /// carries it.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public double Zoom { get => dsu; set => dsu = value; }
}
