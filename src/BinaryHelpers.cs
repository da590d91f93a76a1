/// <summary>
/// Static helper class; FileInfoItem takes its FileName from this class's od.
/// </summary>
internal static class BinaryHelpers
{
}
