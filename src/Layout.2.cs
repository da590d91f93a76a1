using Segment = KeyedValue.Segment;
using System.Collections.Generic;

internal sealed partial class Layout
{
    internal IEnumerable<Segment> EnumerateSegments()
    {
        // Always yields exactly one segment, created only when enumeration starts.
        yield return CreateSegment();
    }

    private Segment CreateSegment() => throw new System.NotImplementedException();
}
