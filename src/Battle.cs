using System;
using System.Collections.Generic;

internal sealed partial class Battle
{
    private void bld(List<Region> regions, List<ChartItem> items, IRangeCalculator calculator) => throw new NotImplementedException();

    public Layout CreateInitialState() => new Layout(position);
}
