/// <summary>
/// A Profile that adds no members and overrides nothing of its own.
/// </summary>
internal sealed class DefaultOptions : Profile
{
}
