using Segment = KeyedValue.Segment;
#nullable disable

using System.Collections.Generic;

internal sealed partial class EdgeWalker
{
    readonly Dictionary<int, int> Compare;
    int index;
    readonly double startBpm;
    readonly Insets speed;
    List<Segment> differentStructures;
    bool SasAosDecided;

    /// <summary>
    /// Snaps the insets to the scale, then walks the polygon once around from StartIndex, visiting
    /// vertexCount - 1 edges.
    /// </summary>
    public EdgeWalker(Region B, Insets C, double segmentInMillisecond)
    {
        Compare = new Dictionary<int, int>();

        index = -1;

        startBpm = segmentInMillisecond;

        Insets bounds = C;
        // The left edge is pulled in by 10000/Scale and the right by 1000/Scale before snapping.
        bounds.Left = Snap(C.Left - 10000d / Scale(), Scale());
        bounds.Right = Snap(C.Right - 1000d / Scale(), Scale());
        speed = bounds;

        int vertexCount = B.Vertices.Count;
        int current = B.StartIndex;
        // Wraps to the last vertex when StartIndex is 0.
        int previous = current - 1;
        if (previous < 0)
            previous = vertexCount - 1;

        // The walk runs forward unless the previous vertex lies strictly left of the start vertex;
        // equal X counts as forward.
        bool forward = !(B.Vertices[previous].X < B.Vertices[current].X);
        int state = -1;
        int step = forward ? 1 : -1;

        for (int i = 0; i < vertexCount - 1; i++)
        {
            // Adding vertexCount keeps the index non-negative when stepping backwards.
            previous = (previous + step + vertexCount) % vertexCount;
            current = (current + step + vertexCount) % vertexCount;

            int from = previous;
            int to = current;
            // For a backward walk the edge ends are swapped, so Walk always receives them in
            // forward order.
            if (!forward)
                (from, to) = (to, from);

            // The state from each edge feeds the next call, starting at -1.
            state = Walk(B, from, to, state);
        }
    }

    /// <summary>
    /// The grid the insets snap to: a thousandth of a level unit.
    /// </summary>
    static double Scale() => 1000d;

    /// <summary>
    /// The value rounded down to the grid of 1/scale.
    /// </summary>
    static double Snap(double value, double scale) => System.Math.Floor(value * scale) / scale;

    /// <summary>
    /// Records the edge, by its first vertex, under each step of startBpm from the left inset
    /// that its X span covers, and returns the last step taken, so that a step at a shared
    /// vertex is taken by one edge only.
    /// </summary>
    int Walk(Region region, int from, int to, int state)
    {
        int first = (int)System.Math.Ceiling((region.Vertices[from].X - speed.Left) / startBpm);
        int last = (int)System.Math.Floor((region.Vertices[to].X - speed.Left) / startBpm);
        for (int step = System.Math.Max(first, state + 1); step <= last; step++)
            Compare[step] = from;
        return System.Math.Max(state, last);
    }
}
