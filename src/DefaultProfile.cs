/// <summary>
/// Sealed Profile subtype that adds no members of its own.
/// </summary>
internal sealed class DefaultProfile : Profile
{
}
