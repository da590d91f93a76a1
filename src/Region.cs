using System.Collections.Generic;

internal sealed partial class Region
{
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
}
