using System;
using System.Collections.Generic;

internal sealed class DefaultRangeCalculator : IRangeCalculator
{
    public (Bounds?, Bounds?) ComputeBounds(Bounds bounds, double margin) => throw new NotImplementedException();

    public void ApplyWeights(IEnumerable<Segment2> segments, double weight) => throw new NotImplementedException();
}
