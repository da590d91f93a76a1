using System;
using System.Collections.Generic;
using System.Linq;

internal struct Shape { }
/// <summary>
/// The bike's body or one of its wheels: where it is, how fast it moves, and its turn and spin.
/// The y axis points down, as the view shows the level.
/// </summary>
internal sealed class Cell
{
    public Bounds Position;
    public Bounds Velocity;
    public double Angle;
    public double Spin;
    public static Cell CreateOrigin() => new Cell { Position = new Bounds(2.5, 4.5) };
    public static Cell CreateFirst() => new Cell { Position = new Bounds(1.65, 5.1) };
    public static Cell CreateSecond() => new Cell { Position = new Bounds(3.35, 5.1) };
    public Cell Clone() => (Cell)MemberwiseClone();
}
/// <summary>
/// The level's objects with their indices, and how many of them are apples.
/// </summary>
internal sealed class Board
{
    public readonly List<IndexedItem> Items;
    public readonly int Apples;

    public Board(List<IndexedItem> items)
    {
        Items = items;
        Apples = items.Count(indexed => indexed.Item.Kind == LayerMode.Apple);
    }
}
internal sealed class FrameData { }
/// <summary>
/// Count: the key messages caught during runs.
/// </summary>
internal sealed class RunHistory { public int Count; }
internal sealed class RunOptions { }
internal sealed class RunStatistics { }
internal sealed class LinkSource { }
internal abstract class ArgumentBase { }
internal abstract class Profile { }
internal sealed class DrawStyle
{
    public readonly Color Color;
    public readonly bool First;
    public readonly bool Second;
    public readonly bool Third;

    public DrawStyle(Color color, bool first, bool second, bool third)
    {
        Color = color;
        First = first;
        Second = second;
        Third = third;
    }
}
internal enum ShapeKind { Normal, Finished }
internal enum ShapeMode { Auto }
internal enum PlaybackStatus { Idle, Running }
internal enum PlaybackState { Playing, Paused }
internal enum SimulationMode { Default }
internal enum ZoomMode { Default }
