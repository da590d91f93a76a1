using System;

internal struct ColumnCell { public double agu; public double agv; }
internal sealed class SourceGrid { }
internal sealed class GeometrySource { }
internal sealed class LevelCache { }
internal sealed class LevelView { }
internal sealed class LevelWatcher { }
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
/// The editor's view of the level: the zoom and the centre, kept in the coefficients as weightA,
/// weightB and weightC. Every change is reported through the changed callback.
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

    public double GetZoom() => coefficients.weightA;

    public void SetZoom(double zoom)
    {
        coefficients.weightA = zoom;
        changed();
    }

    /// <summary>
    /// Centres the view on the middle of the level's bounds, as its last UpdateBounds found them.
    /// </summary>
    public void CenterView()
    {
        coefficients.weightB = (level.Min.X + level.Max.X) / 2d;
        coefficients.weightC = (level.Min.Y + level.Max.Y) / 2d;
        changed();
    }
}
