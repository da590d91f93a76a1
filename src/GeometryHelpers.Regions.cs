/*
 * Turns polygons into oriented vertex regions and greedily covers an area with rectangles.
 * EnumerateRegions wraps the shell and then each hole in a Region, orienting every one alike.
 * PlaceEnvelopes sorts the rectangles with CompareBySize and moves the area so its centroid sits
 * at (100, 100). It then repeatedly takes the lowest vertex of what remains and tries rectangles
 * there in sorted order, sliding each sideways. The first one that fits well enough, or the last
 * in sorted order, is cut out of the area and yielded after being shifted back. Both methods are
 * iterators, so the work happens only as the caller pulls items.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

internal static partial class GeometryHelpers
{
    /// <summary>
    /// Yields the outer ring of the polygon first, then each of its holes.
    /// </summary>
    internal static IEnumerable<Region> EnumerateRegions(Polygon polygon)
    {
        var shell = new Region(polygon.Shell);
        shell.Orient();
        yield return shell;
        foreach (var hole in polygon.Holes)
        {
            var region = new Region(hole);
            region.Orient();
            yield return region;
        }
    }

    /// <summary>
    /// Covers the area step by step with the given rectangles, starting at its lowest point,
    /// and yields each placed rectangle in the area's original coordinates.
    /// </summary>
    internal static IEnumerable<Envelope> PlaceEnvelopes(IEnumerable<Envelope> envelopes, Geometry area, int steps, double earlyAcceptRatio, double acceptRatio, IProgress<double> progress, CancellationToken token)
    {
        var sorted = envelopes.ToList();
        sorted.Sort(CompareBySize);
        // The rectangle that sorts last is accepted however poorly it fits, so every round places
        // something once any position overlaps.
        var last = sorted.Last();
        var factory = GeometryFactory.Floating;
        var remaining = factory.CreateGeometry(area);
        var centroid = remaining.Centroid;
        // Example: a centroid at (250, 40) gives offsetX -150 and offsetY 60; yielded rectangles
        // subtract these again.
        var offsetX = 100d - centroid.X;
        var offsetY = 100d - centroid.Y;
        remaining = AffineTransformation.TranslationInstance(offsetX, offsetY).Transform(remaining);
        var covered = 0d;
        var total = remaining.Area;

        while (!remaining.IsEmpty)
        {
            // Strict comparison keeps the first vertex found when several share the lowest Y.
            var lowest = remaining.Coordinate;
            foreach (var coordinate in remaining.Coordinates)
            {
                if (lowest.Y > coordinate.Y)
                {
                    lowest = coordinate;
                }
            }

            foreach (var envelope in sorted)
            {
                var bestArea = 0d;
                Geometry best = null;
                var minX = -1d;
                var minY = -1d;
                var maxX = -1d;
                var maxY = -1d;
                for (var i = -steps; i <= steps; i++)
                {
                    // With steps 2, i runs from -2 to 2, shifting the centre by i·Width/4 around
                    // lowest.X. The vertical term is Height/2, so the bottom edge rests on the
                    // lowest point.
                    envelope.Translate(lowest.X - envelope.Centre.X + i * envelope.Width / (steps * 2), lowest.Y - envelope.Centre.Y + steps * envelope.Height / (steps * 2));
                    var candidate = factory.ToGeometry(envelope);
                    Geometry overlap;
                    try
                    {
                        overlap = remaining.Intersection(candidate);
                    }
                    catch (TopologyException)
                    {
                        throw new ScanException(Strings.Get(1873283312));
                    }
                    if (overlap.Area > bestArea)
                    {
                        bestArea = overlap.Area;
                        best = candidate;
                        minX = envelope.MinX;
                        minY = envelope.MinY;
                        maxX = envelope.MaxX;
                        maxY = envelope.MaxY;
                        // Setting i to steps makes this the last pass, since i++ then exceeds
                        // steps.
                        if (bestArea / best.Area > earlyAcceptRatio)
                        {
                            i = steps;
                        }
                    }
                }
                if (best == null)
                {
                    throw new ScanException(Strings.Get(1873283312));
                }
                // A poorer fit moves on to the next rectangle, and break restarts the search from
                // a fresh lowest point.
                if (bestArea / best.Area > acceptRatio || envelope.Equals(last))
                {
                    // Buffer(0) is the usual NetTopologySuite way to rebuild a valid geometry
                    // after a difference.
                    remaining = remaining.Difference(best).Buffer(0d);
                    covered += bestArea;
                    // Example: 30 of 120 units covered reports 0.25.
                    progress.Report(covered / total);
                    yield return new Envelope(minX - offsetX, maxX - offsetX, minY - offsetY, maxY - offsetY);
                    break;
                }
            }
            token.ThrowIfCancellationRequested();
        }
    }
}
