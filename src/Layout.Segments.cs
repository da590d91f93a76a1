using Segment = KeyedValue.Segment;
using System.Collections.Generic;

internal sealed partial class Layout
{
    internal IEnumerable<Segment> EnumerateSegments()
    {
        // Always yields exactly one segment, created only when enumeration starts.
        yield return CreateSegment();
    }

    /// <summary>
    /// The bike as a picture at its body; the graphics file's bike pictures are not named here.
    /// </summary>
    private Segment CreateSegment() => new Segment(LayerKind.Unclipped, 0, originPoint.Position, null);
}
