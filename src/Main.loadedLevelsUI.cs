using System;
using OpenTK.WinForms;

internal sealed partial class GlRenderer : IDisposable
{
	private bool mainFramebufferGenerated;

	private readonly OpenTK.Windowing.Common.IGraphicsContext windowContext;

	private RenderSettings lvlD;

	private int programId;

	private int bufferId;

	private int arrayId;

	private int trianglesCountPlaceholder;

	private RenderBuffer renderBuffer;

	internal Entry Canvas = new Entry();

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

	private void Dispose(bool disposing) => mainFramebufferGenerated = false;

	private void InitializeGl(bool useFramebuffer) => mainFramebufferGenerated = useFramebuffer;

	private void ApplySettings(RenderSettings settings) => Apply(settings);

	internal void Apply(RenderSettings settings) => lvlD = settings;

	internal void Apply(Entry entry) => Canvas = entry;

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
