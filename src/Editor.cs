using System;
using System.Collections.Generic;
using System.Linq;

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
    /// Centres the view on the middle of the level's polygons; an empty level is centred on the
    /// origin.
    /// </summary>
    public void CenterView()
    {
        List<Bounds> points = level.Level.SelectMany(region => region.Vertices).ToList();
        coefficients.weightB = points.Count == 0 ? 0d : (points.Min(p => p.X) + points.Max(p => p.X)) / 2d;
        coefficients.weightC = points.Count == 0 ? 0d : (points.Min(p => p.Y) + points.Max(p => p.Y)) / 2d;
        changed();
    }
}
