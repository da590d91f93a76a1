using System.Collections.Generic;
using System.Linq;

internal sealed partial class Region
{
    internal readonly List<Bounds> Parts;

    internal bool Grass;

    /// <summary>
    /// The vertex EdgeWalker starts from; nothing sets it yet.
    /// </summary>
    internal int StartIndex;

    internal Region(List<Bounds> parts, bool grass = false)
    {
        Parts = parts;
        Grass = grass;
    }

    /// <summary>
    /// Leaves out the ring's closing point, a repeat of its first; EnumerateClosed adds it back.
    /// </summary>
    internal Region(NetTopologySuite.Geometries.LinearRing ring)
        : this(ring.Coordinates.Take(ring.NumPoints - 1).Select(c => new Bounds(c.X, c.Y)).ToList())
    {
    }

    internal List<Bounds> Vertices => Parts;

    /// <summary>
    /// Yields every part and then the first one again, closing the sequence.
    /// </summary>
    internal IEnumerable<Bounds> EnumerateClosed()
    {
        foreach (var part in Parts)
        {
            yield return part;
        }
        // Needs at least one part; repeating the first one closes the sequence.
        yield return Parts[0];
    }

    /// <summary>
    /// Turns the vertices anticlockwise (positive signed area), so shells and holes wind alike.
    /// </summary>
    internal void Orient()
    {
        double area = 0;
        for (int i = 0, j = Parts.Count - 1; i < Parts.Count; j = i++)
        {
            area += (Parts[j].X - Parts[i].X) * (Parts[j].Y + Parts[i].Y);
        }
        if (area < 0)
        {
            Parts.Reverse();
        }
    }

    /// <summary>
    /// A copy with its own vertex list.
    /// </summary>
    internal Region Copy() => new Region(new List<Bounds>(Parts), Grass);
}
