/// <summary>
/// Static class, so it cannot be instantiated and holds no instance state.
/// </summary>
internal static partial class GeometryHelpers
{
    /// <summary>
    /// Larger area first, so the smallest envelope comes last.
    /// </summary>
    internal static int CompareBySize(NetTopologySuite.Geometries.Envelope first, NetTopologySuite.Geometries.Envelope second) => second.Area.CompareTo(first.Area);
}
