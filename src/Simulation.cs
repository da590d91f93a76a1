using OpenTK.WinForms;

internal sealed partial class Simulation : IDisposable
{
  private readonly GlRenderer _renderer;

  private List<WeightedValue<ItemData>> _items = new List<WeightedValue<ItemData>>();

  private List<int> _indices = new List<int>();

  private List<int> _extraIndices = new List<int>();

  private double _speed = 1.0;

  private bool _flag2;

  private double _startTime;

  private bool _flag3;

  private bool _flag4;

  private bool _flag5;

  private Color _primaryColor;

  private Color _secondaryColor;

  private bool _flag6;

  private bool _flag7;

  private bool _flag8;

  private int _count;

  private double _value1;

  private double _value2;

  private Task? _pendingTask;

  private double _value3;

  private double _value4;

  private LayoutEngine _layout;

  private readonly System.Diagnostics.Stopwatch _stopwatch =
    new System.Diagnostics.Stopwatch();

  /// <summary>
  /// Step size, kept apart from the refresh timer's interval so changing one does not change the
  /// other.
  /// </summary>
  private double _timeStep =
    0.02;

  /// <summary>
  /// Holds 56 entries. Any index into this table must be kept below 56 or wrapped by its length.
  /// </summary>
  private readonly uint[] _palette =
    [
      4294901760U, 4278255360U, 4278190335U, 4294967040U, 4294902015U,
      4278255615U, 4278190080U, 4286578688U, 4278222848U, 4278190208U,
      4286611456U, 4286578816U, 4278222976U, 4286611584U, 4290772992U,
      4278239232U, 4278190272U, 4290822144U, 4290773184U, 4278239424U,
      4290822336U, 4282384384U, 4278206464U, 4278190144U, 4282400768U,
      4282384448U, 4278206528U, 4282400832U, 4280287232U, 4278198272U,
      4278190112U, 4280295424U, 4280287264U, 4278198304U, 4280295456U,
      4284481536U, 4278214656U, 4278190176U, 4284506112U, 4284481632U,
      4278214752U, 4284506208U, 4288675840U, 4278231040U, 4278190240U,
      4288716800U, 4288676000U, 4278231200U, 4288716960U, 4292870144U,
      4278247424U, 4278190304U, 4292927488U, 4292870368U, 4278247648U,
      4292927712U
    ];

  private bool _running;

  private bool _stopRequested;

  private int? _selectedIndex;

  internal Entry Canvas;

  private bool _flag1;

  private List<WeightedValue<ItemData>> _previousItems = new List<WeightedValue<ItemData>>();

  /// <summary>
  /// The interval is in milliseconds. Elapsed fires on a thread-pool thread unless a
  /// SynchronizingObject is set, so handlers must marshal to the UI thread before touching
  /// controls.
  /// </summary>
  private readonly System.Timers.Timer _refreshTimer = new System.Timers.Timer(25.0);

  private List<ItemModel> _models = new List<ItemModel>();

  private readonly RenderShape _shape = new RenderShape();

  /// <summary>
  /// The renderer is created only here and the field is readonly, so it lasts as long as this
  /// instance.
  /// </summary>
  public Simulation(GLControl control, RenderSettings settings)
  {
    _renderer = new GlRenderer(control, settings);
  }

  public Entry Scene => Canvas;

  public GlRenderer eke() => _renderer;

  public bool IsRunning() => _running;

  public void SelectIndex(int index) => _selectedIndex = index < 0 ? null : index;

  public Task StopAsync() => throw new NotImplementedException();

  public void SeekTo(double seconds) => throw new NotImplementedException();

  public double GetDuration() => throw new NotImplementedException();

  public Task ResizeAsync(int width, int height) => throw new NotImplementedException();

  public bool EditingAssets() => throw new NotImplementedException();

  public void Dispose()
  {
    eke().Dispose();
  }
}
