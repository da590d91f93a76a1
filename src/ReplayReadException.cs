/// <summary>
/// A replay file that cannot be read.
/// </summary>
internal sealed class ReplayReadException : Exception
{
    public ReplayReadException(string message) : base(message)
    {
    }
}
