/// <summary>
/// Exception that only carries an optional message to the base.
/// </summary>
internal sealed class RenderException : Exception
{
  public RenderException(string? message) : base(message)
  {
  }
}
