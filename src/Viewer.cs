using System;
using System.Collections.Generic;

internal sealed class LayoutEngine { }
internal sealed class RenderBuffer { }

/// <summary>
/// One rider's track: a replay body's positions, 30 frames a second.
/// </summary>
internal sealed class ItemData
{
    private readonly CellResult body;

    internal ItemData(CellResult body)
    {
        this.body = body;
    }

    internal double GetDuration() => body.X.Count / 30d;

    /// <summary>
    /// The position in the frame shown at the given time; the last frame after the end.
    /// </summary>
    internal Bounds At(double seconds)
    {
        int frame = Math.Max(0, Math.Min((int)(seconds * 30d), body.X.Count - 1));
        return new Bounds(body.X[frame], body.Y[frame]);
    }
}

/// <summary>
/// A row of the viewer's results list: a replay's file name and its time.
/// </summary>
internal sealed class ItemModel
{
    public readonly string Name;

    public readonly string Time;

    internal ItemModel(string name, string time)
    {
        Name = name;
        Time = time;
    }
}
