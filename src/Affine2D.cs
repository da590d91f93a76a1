internal partial struct Affine2D
{
    /// <summary>
    /// m11, m12, m21 and m22 are the linear part. A point (x, y) maps to (x·m11 + y·m21 + offsetX,
    /// x·m12 + y·m22 + offsetY), as the row-vector composition in Multiply shows.
    /// </summary>
    private double m11;
    private double m12;
    private double m21;
    private double m22;
    private double offsetX;
    private double offsetY;
    /// <summary>
    /// Shared instance, built once by the static constructor from Identity.
    /// </summary>
    private static readonly Affine2D defaultTransform;

    static Affine2D()
    {
        defaultTransform = Identity();
    }

    /// <summary>
    /// The constructor is private, so Identity and Multiply are the only ways to get a value other
    /// than default(Affine2D), which is all zeros.
    /// </summary>
    private Affine2D(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m21 = m21;
        this.m22 = m22;
        this.offsetX = offsetX;
        this.offsetY = offsetY;
    }

    internal static Affine2D Identity() => new Affine2D(1d, 0d, 0d, 1d, 0d, 0d);

    /// <summary>
    /// The transform that applies first, then second (points are row vectors).
    /// </summary>
    internal static Affine2D Multiply(Affine2D first, Affine2D second) => new Affine2D(
        first.m11 * second.m11 + first.m12 * second.m21, first.m11 * second.m12 + first.m12 * second.m22,
        first.m21 * second.m11 + first.m22 * second.m21, first.m21 * second.m12 + first.m22 * second.m22,
        first.offsetX * second.m11 + first.offsetY * second.m21 + second.offsetX,
        first.offsetX * second.m12 + first.offsetY * second.m22 + second.offsetY);

    public override bool Equals(object obj)
    {
        if (!(obj is Affine2D other))
        {
            return false;
        }
        return this == other;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// All six fields are compared with exact double equality: a NaN in any field makes a transform
    /// unequal to itself, while 0 and −0 count as equal.
    /// </summary>
    public static bool operator ==(Affine2D left, Affine2D right)
    {
        return left.m11 == right.m11 && left.m12 == right.m12 && left.m21 == right.m21 && left.m22 == right.m22 && left.offsetX == right.offsetX && left.offsetY == right.offsetY;
    }

    public static bool operator !=(Affine2D left, Affine2D right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Operands go to Multiply in the same order they are given.
    /// </summary>
    public static Affine2D operator *(Affine2D left, Affine2D right)
    {
        // Example: first a shift with offsetX 1, then a uniform scale of 2 (m11 = m22 = 2). The
        // product's offsetX is 1·2 + 0·0 + 0 = 2, so the point (0, 0) ends at (2, 0).
        return Affine2D.Multiply(left, right);
    }
}
