/*
 * Declares two operations: computing two optional bounds from given bounds and a margin, and
 * weighting segments.
 */
using BrightIdeasSoftware;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

internal interface IRangeCalculator
{
    (Bounds?, Bounds?) ComputeBounds(Bounds bounds, double margin);

    void ApplyWeights(IEnumerable<Segment2> segments, double weight);
}
