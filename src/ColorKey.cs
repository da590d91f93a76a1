/// <summary>
/// A picture's name and how it is drawn: its kind, its layer and its distance.
/// </summary>
internal sealed record ColorKey(string Name, TextureKind Kind, LayerKind Layer, int Mass)
{
}
