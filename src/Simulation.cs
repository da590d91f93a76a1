using System.IO;
using System.Linq;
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

  private readonly RenderSettings _settings;

  private ViewController _view;

  private readonly Coefficients _camera = new Coefficients();

  private TaskCompletionSource<bool> _stopped;

  private Action _onTick;

  /// <summary>
  /// The renderer is created only here and the field is readonly, so it lasts as long as this
  /// instance. The timer ticks on the control's thread.
  /// </summary>
  public Simulation(GLControl control, RenderSettings settings)
  {
    _renderer = new GlRenderer(control, settings);
    _settings = settings;
    _refreshTimer.SynchronizingObject = control;
    _refreshTimer.Elapsed += RefreshTimer_Elapsed;
  }

  public Entry Scene => Canvas;

  public GlRenderer GetRenderer() => _renderer;

  public bool IsRunning() => _running;

  public void SelectIndex(int index) => _selectedIndex = index < 0 ? null : index;

  internal List<ItemModel> GetModels() => _models;

  /// <summary>
  /// One track per replay body, numbered by its replay for the selection; the time goes back to the
  /// start.
  /// </summary>
  public void Load(Entry level, List<HashGroup<FileInfoItem>> groups)
  {
    _items = groups.SelectMany((group, index) => group.GetValue().Blocks.Select(body => new ItemData(body))
      .Select(track => new WeightedValue<ItemData>(track, track.GetDuration(), index))).ToList();
    _models = groups.Select(group => new ItemModel(Path.GetFileName(group.GetAddress().GetPath()), Formatter.FormatTime(group.GetValue().MaxDuration, 3))).ToList();
    _startTime = 0;
    Canvas = level;
    _renderer.Apply(level);
    level.UpdateBounds();
    _view = new ViewController(_camera, level, _settings, Draw);
    _view.CenterView();
  }

  public double GetTime() => _running ? Math.Min(_startTime + _stopwatch.Elapsed.TotalSeconds * _speed, GetDuration()) : _startTime;

  /// <summary>
  /// Plays from the current time, or from the start when at the end; completes when playback
  /// stops.
  /// </summary>
  public Task PlayAsync(Action onTick)
  {
    if (_running)
      return _pendingTask;
    if (_startTime >= GetDuration())
      _startTime = 0;
    _onTick = onTick;
    _stopped = new TaskCompletionSource<bool>();
    _pendingTask = _stopped.Task;
    _stopRequested = false;
    _running = true;
    _stopwatch.Restart();
    _refreshTimer.Start();
    return _pendingTask;
  }

  /// <summary>
  /// Each tick hands the current time on; at the end or on request, playback stops there. A stop
  /// on request is shown by the one who asked, once it has done its part (a seek reads the bar).
  /// </summary>
  private void RefreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
  {
    if (!_running)
      return;
    if (_stopRequested || GetTime() >= GetDuration())
    {
      _refreshTimer.Stop();
      _startTime = GetTime();
      _stopwatch.Reset();
      _running = false;
    }
    if (!_stopRequested)
      _onTick();
    if (!_running)
      _stopped.TrySetResult(true);
  }

  public async Task StopAsync()
  {
    _stopRequested = true;
    if (_pendingTask != null)
      await _pendingTask;
  }

  public void SeekTo(double seconds) => _startTime = Math.Max(0, Math.Min(seconds, GetDuration()));

  /// <summary>
  /// The longest track's; 0 with none.
  /// </summary>
  public double GetDuration() => _items.Select(item => item.weight).DefaultIfEmpty().Max();

  /// <summary>
  /// The renderer draws into the whole control, so a new size needs only the redraw that follows.
  /// </summary>
  public Task ResizeAsync(int width, int height) => Task.CompletedTask;

  /// <summary>
  /// A still frame of a loaded level is shown.
  /// </summary>
  public bool EditingAssets() => Canvas != null && !_running;

  /// <summary>
  /// Draws the level and every rider at the current time, each replay in its colour, the view
  /// centred on the selected replay's first rider.
  /// </summary>
  public void Draw()
  {
    if (_view == null)
      return;
    var followed = _items.FirstOrDefault(item => item.priority == _selectedIndex);
    if (followed != null)
    {
      Bounds position = followed.value.At(GetTime());
      _camera.centerX = position.X;
      _camera.centerY = position.Y;
    }
    _renderer.Draw(_shape, _view, _items.Select(item => (item.value.At(GetTime()), Color.FromArgb((int)_palette[item.priority % _palette.Length]))));
  }

  public void Dispose()
  {
    _refreshTimer.Dispose();
    GetRenderer().Dispose();
  }
}
