/// <summary>
/// Argument object that carries the profile given at construction as Owner.
/// </summary>
internal sealed class BoundHolder : ArgumentBase
{
    public Profile Owner;

    public BoundHolder(Profile owner)
    {
        Owner = owner;
    }
}
