/// <summary>
/// A replay file that cannot be read.
/// </summary>
internal sealed class fv : Exception
{
    public fv(string message) : base(message)
    {
    }
}
