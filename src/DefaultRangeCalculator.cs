using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class DefaultRangeCalculator : IRangeCalculator
{
    private List<Segment2> ground = new List<Segment2>();

    /// <summary>
    /// The nearest and the second nearest ground point closer to bounds than margin, each the
    /// nearest point of its edge; null where there is none.
    /// </summary>
    public (Bounds?, Bounds?) ComputeBounds(Bounds bounds, double margin)
    {
        var points = ground
            .Select(edge => edge.start + edge.direction * Math.Min(Math.Max((bounds - edge.start).Dot(edge.direction), 0d), edge.length))
            .Where(point => (bounds - point).Length() < margin)
            .OrderBy(point => (bounds - point).Length())
            .Select(point => (Bounds?)point)
            .Take(2)
            .ToList();
        return (points.ElementAtOrDefault(0), points.ElementAtOrDefault(1));
    }

    /// <summary>
    /// Keeps the edges; the weight is not needed to search them one by one.
    /// </summary>
    public void ApplyWeights(IEnumerable<Segment2> segments, double weight) => ground = segments.ToList();
}
