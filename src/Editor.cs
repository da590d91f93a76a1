using System;

internal struct ColumnCell { public double X; public double Y; }
internal sealed class SourceGrid { }
internal sealed class GeometrySource { }
/// <summary>
/// A level as its file held it when read.
/// </summary>
internal sealed class LevelCache { internal Entry Level; }
/// <summary>
/// The level point a drag holds under the mouse.
/// </summary>
internal sealed class LevelView { internal Bounds Anchor; }
internal sealed class LevelWatcher : System.IO.FileSystemWatcher { }
internal abstract class RangeBase
{
    public SourceGrid Source;
    public MatchKind Mode;
}

/// <summary>
/// A text box whose text is read as a T.
/// </summary>
internal abstract class ParserBase<T> : TextBox
{
    private readonly Func<string, T> parse;

    protected ParserBase(Func<string, T> parse)
    {
        this.parse = parse;
    }

    public T Value
    {
        get => parse(Text);
        set => Text = value.ToString();
    }

    public T GetValue() => Value;
}

internal sealed class CommandMenuItem : ToolStripMenuItem { }
internal sealed class OptionMenuItem : ToolStripMenuItem { }
internal sealed class MenuItemGroup : ToolStripMenuItem { }

internal partial struct StrokeStyle
{
    public static StrokeStyle CreateDefault() => new StrokeStyle { Width = 1d, IsClosed = true, FillRule = System.Windows.Media.FillRule.EvenOdd };
}

/// <summary>
/// The editor's view of the level: the zoom and the centre, kept in the coefficients as zoom,
/// centerX and centerY, and the viewport's size in their counts. Every change is reported through
/// the changed callback.
/// </summary>
internal sealed class ViewController
{
    private readonly Coefficients coefficients;

    private readonly Entry level;

    private readonly RenderSettings settings;

    private readonly Action changed;

    public ViewController(Coefficients coefficients, Entry level, RenderSettings settings, Action changed)
    {
        this.coefficients = coefficients;
        this.level = level;
        this.settings = settings;
        this.changed = changed;
    }

    public double GetZoom() => coefficients.zoom;

    public void SetZoom(double zoom)
    {
        coefficients.zoom = zoom;
        changed();
    }

    /// <summary>
    /// Centres the view on the middle of the level's bounds, as its last UpdateBounds found them.
    /// </summary>
    public void CenterView()
    {
        coefficients.centerX = (level.Min.X + level.Max.X) / 2d;
        coefficients.centerY = (level.Min.Y + level.Max.Y) / 2d;
        changed();
    }

    public void SetViewport(System.Drawing.Size size)
    {
        coefficients.counts[2] = size.Width;
        coefficients.counts[3] = size.Height;
    }

    /// <summary>
    /// The level point under a viewport point: the viewport's middle shows the centre, and one
    /// level unit is zoom pixels wide.
    /// </summary>
    public Bounds ToLevel(System.Drawing.Point point) => new Bounds(
        coefficients.centerX + (point.X - coefficients.counts[2] / 2d) / GetZoom(),
        coefficients.centerY + (point.Y - coefficients.counts[3] / 2d) / GetZoom());

    /// <summary>
    /// Moves the centre by a distance in level units.
    /// </summary>
    public void Pan(Bounds distance)
    {
        coefficients.centerX += distance.X;
        coefficients.centerY += distance.Y;
        changed();
    }
}
