/// <summary>
/// An immutable holder pairing a value with a weight and a priority, which defaults to 0.
/// </summary>
internal sealed class WeightedValue<T>
{
    internal readonly int priority;
    internal readonly double weight;
    internal readonly T value;

    internal WeightedValue(T value, double weight, int priority = 0)
    {
        this.value = value;
        this.weight = weight;
        this.priority = priority;
    }
}
