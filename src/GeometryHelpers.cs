/// <summary>
/// Static class, so it cannot be instantiated and holds no instance state.
/// </summary>
internal static class GeometryHelpers
{
}
