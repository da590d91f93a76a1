using System;
using System.Collections.Generic;

internal struct Shape { }
internal sealed class Cell
{
    public Bounds Position;
    public static Cell CreateOrigin() => throw new NotImplementedException();
    public static Cell CreateFirst() => throw new NotImplementedException();
    public static Cell CreateSecond() => throw new NotImplementedException();
    public Cell Clone() => (Cell)MemberwiseClone();
}
internal sealed class Board { }
internal sealed class FrameData { }
internal sealed class RunHistory { }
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
internal enum bi { Default }
