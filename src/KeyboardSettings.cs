internal sealed partial class KeyboardSettings
{
    private ii firstValue;

    private bi secondValue;

    private bool firstFlag;

    private bool secondFlag;

    private bool thirdFlag;

    /// <summary>
    /// Default bindings: arrow keys, X, Insert, Space, and the left and right Shift keys.
    /// </summary>
    private System.Windows.Forms.Keys upKey = System.Windows.Forms.Keys.Up;

    private System.Windows.Forms.Keys downKey = System.Windows.Forms.Keys.Down;

    private System.Windows.Forms.Keys xKey = System.Windows.Forms.Keys.X;

    private System.Windows.Forms.Keys leftKey = System.Windows.Forms.Keys.Left;

    private System.Windows.Forms.Keys rightKey = System.Windows.Forms.Keys.Right;

    private System.Windows.Forms.Keys insertKey = System.Windows.Forms.Keys.Insert;

    private System.Windows.Forms.Keys spaceKey = System.Windows.Forms.Keys.Space;

    /// <summary>
    /// LShiftKey and RShiftKey name each physical Shift key, unlike the Keys.Shift modifier flag.
    /// </summary>
    private System.Windows.Forms.Keys leftShiftKey = System.Windows.Forms.Keys.LShiftKey;

    private System.Windows.Forms.Keys rightShiftKey = System.Windows.Forms.Keys.RShiftKey;

    /// <summary>
    /// interval defaults to 1000 and factor to 5.
    /// </summary>
    private int interval = 1000;

    private double factor = 5;

    public KeyboardSettings()
    {
    }

    /// <summary>
    /// Copies sixteen members one by one. Any new setting needs its own line here, or copies keep
    /// its default.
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
}
