using System;

/// <summary>
/// A 2-D vector: a point or a displacement in level units.
/// </summary>
internal readonly struct Bounds : IEquatable<Bounds>
{
    public readonly double X;

    public readonly double Y;

    public Bounds(double x, double y)
    {
        X = x;
        Y = y;
    }

    public static Bounds operator +(Bounds left, Bounds right) => new Bounds(left.X + right.X, left.Y + right.Y);

    public static Bounds operator -(Bounds left, Bounds right) => new Bounds(left.X - right.X, left.Y - right.Y);

    public static Bounds operator *(Bounds vector, double factor) => new Bounds(vector.X * factor, vector.Y * factor);

    public double Length() => Math.Sqrt(X * X + Y * Y);

    public double Dot(Bounds other) => X * other.X + Y * other.Y;

    /// <summary>
    /// The z part of the cross product: the torque of a force other at this arm.
    /// </summary>
    public double Cross(Bounds other) => X * other.Y - Y * other.X;

    /// <summary>
    /// The vector turned by angle radians, the way Perpendicular turns it a quarter turn.
    /// </summary>
    public Bounds Rotated(double angle) => new Bounds(X * Math.Cos(angle) - Y * Math.Sin(angle), X * Math.Sin(angle) + Y * Math.Cos(angle));

    /// <summary>
    /// The unit vector; a zero vector stays zero instead of becoming NaN.
    /// </summary>
    public Bounds Normalized()
    {
        double length = Length();
        return length == 0d ? default : new Bounds(X / length, Y / length);
    }

    /// <summary>
    /// The vector turned a quarter turn anticlockwise.
    /// </summary>
    public Bounds Perpendicular() => new Bounds(-Y, X);

    public bool Equals(Bounds other) => X == other.X && Y == other.Y;

    public override bool Equals(object obj) => obj is Bounds other && Equals(other);

    public override int GetHashCode() => X.GetHashCode() * 397 ^ Y.GetHashCode();

}

/// <summary>
/// A time in the game's own unit, as replay events store it.
/// </summary>
internal readonly struct Direction
{
    public readonly double Value;

    public Direction(double value)
    {
        Value = value;
    }

    internal double ToSeconds() => Value * 2.2893772893772893;
}
