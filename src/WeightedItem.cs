/// <summary>
/// Record pairing a weight with a profile; equality compares both members.
/// </summary>
internal sealed record WeightedItem(double Weight, Profile Profile);
