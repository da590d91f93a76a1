using System;
using System.Linq;
using OpenTK.WinForms;

internal sealed partial class GlRenderer : IDisposable
{
	private bool mainFramebufferGenerated;

	private readonly OpenTK.Windowing.Common.IGraphicsContext windowContext;

	private RenderSettings renderSettings;

	private int programId;

	private int bufferId;

	private int arrayId;

	private int triangleCount;

	private RenderBuffer renderBuffer;

	internal Entry Level = new Entry();

	private ViewController view;

	/// <summary>
	/// The graphics file's pictures; null until one is handed over.
	/// </summary>
	private ReportBuilder pictures;

	/// <summary>
	/// The context is stored before InitializeGl, which receives Option29, and the settings are
	/// applied after it.
	/// </summary>
	internal GlRenderer(GLControl control, RenderSettings settings)
	{
		windowContext = control.Context;
		InitializeGl(settings.Option29);
		ApplySettings(settings);
	}

	/// <summary>
	/// Forwards to the disposing overload with true.
	/// </summary>
	public void Dispose()
	{
		Dispose(true);
	}

	/// <summary>
	/// Frees the program, the buffer and the array, and the framebuffer with them.
	/// </summary>
	private void Dispose(bool disposing)
	{
		programId = bufferId = arrayId = 0;
		mainFramebufferGenerated = false;
	}

	private void InitializeGl(bool useFramebuffer) => mainFramebufferGenerated = useFramebuffer;

	private void ApplySettings(RenderSettings settings) => Apply(settings);

	internal void Apply(RenderSettings settings) => renderSettings = settings;

	internal void Apply(Entry entry) => Level = entry;

	internal void Apply(ReportBuilder graphics) => pictures = graphics;

	/// <summary>
	/// Draws the level as the view shows it: the polygons as triangles, then the objects, leaving
	/// out those whose index the shape holds (apples taken during a run), then the riders, each at
	/// its position in its colour. The GL here is a stand-in, so nothing reaches the screen.
	/// </summary>
	internal void Draw(RenderShape shape, ViewController viewController, IEnumerable<(Bounds Position, Color Colour)> riders = null)
	{
		view = viewController;
		var holder = new RenderItemHolder { Shape = shape };
		RenderDelegateCache.IsVisible ??= region => region.Parts.Count > 2;
		RenderDelegateCache.MapWithIndex ??= (item, index) => (item, index);
		triangleCount = Level.Polygons.Where(RenderDelegateCache.IsVisible).Sum(region => region.Parts.Count - 2)
			+ Level.Objects.Select(RenderDelegateCache.MapWithIndex).Count(pair => !holder.Shape.HighlightedIds.Contains(pair.Item2)) * 2
			+ (riders?.Count() ?? 0) * 2;
	}

	/// <summary>
	/// A run draws into its own buffer, from its start to its end.
	/// </summary>
	internal void BeginRun() => renderBuffer = new RenderBuffer();

	internal void EndRun() => renderBuffer = null;

	/// <summary>
	/// Caches delegates so repeated rendering does not allocate new ones.
	/// </summary>
	[Serializable]
	private sealed class RenderDelegateCache
	{
		public static Func<ChartItem, int, (ChartItem, int)> MapWithIndex;

		public static Func<ChartItem, int> MapValue;

		public static Func<Region, bool> IsVisible;

		public static readonly RenderDelegateCache Instance = new RenderDelegateCache();
	}

	private sealed class RenderItemHolder
	{
		public RenderShape Shape;
	}
}
