/// <summary>
/// A segment from start to end. The constructor works out delta as end minus start, its length, and
/// its Normalized direction once; ToString joins the two ends with a separator string.
/// </summary>
internal sealed class Segment2
{
    public Bounds start;
    public Bounds end;
    public Bounds delta;
    public Bounds direction;
    public double length;

    public Segment2(Bounds start, Bounds end)
    {
        Bounds difference = end - start;
        double distance = difference.Length();
        delta = difference;
        this.start = start;
        this.end = end;
        direction = difference.Normalized();
        length = distance;
    }

    public override string ToString()
    {
        return $"{start}{Strings.Get(1873302647)}{end}";
    }
}
