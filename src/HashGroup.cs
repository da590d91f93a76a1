/*
 * Mutable pair of a SelectionOptions and a value, with value equality over both. Getters and
 * setters change it in place, while WithAddress and Clone return a new shallow copy and leave the
 * source alone. Split hands both parts back through out parameters.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class HashGroup<T0>(SelectionOptions first, T0 second) : IEquatable<HashGroup<T0>?>
{
  private SelectionOptions _address = first;

  /// <summary>
  /// Equals and GetHashCode read this field and _address, so changing either while the instance is
  /// a key in a hashed collection leaves it stored under its old hash.
  /// </summary>
  private T0 _value = second;

  protected HashGroup(HashGroup<T0> original) : this(original._address, original._value)
  {
  }

  protected Type GetEqualityType()
{
    return typeof (HashGroup<T0>);
}

  public SelectionOptions GetAddress()
  {
    return _address;
  }

  public void SetAddress(SelectionOptions value)
  {
    _address = value;
  }

  public T0 GetValue()
  {
    return _value;
  }

  public void SetValue(T0 value)
  {
    _value = value;
  }

  public HashGroup<T0> WithAddress(string value)
  {
    // Copies first, so the caller's instance keeps its old address.
    HashGroup<T0> copy = Clone();
    copy.SetAddress(new SelectionOptions(value));
    return copy;
  }

  public static HashGroup<T0> Create(string value, T0? second)
  {
    // A null second is stored as is; the null-forgiving operator only quiets the compiler.
    return new HashGroup<T0>(new SelectionOptions(value), second!);
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873284640));
    stringBuilder.Append(Strings.Get(1873285019));
    if (AppendFields(stringBuilder))
      stringBuilder.Append(' ');
    stringBuilder.Append('}');
    return stringBuilder.ToString();
  }

  protected bool AppendFields(StringBuilder b)
  {
    // Throws InsufficientExecutionStackException instead of overflowing the stack when printing
    // values recurses deeply, for example a group whose value is itself a group.
    RuntimeHelpers.EnsureSufficientExecutionStack();
    b.Append(Strings.Get(1873284685));
    b.Append(GetAddress());
    b.Append(Strings.Get(1873284675));
    b.Append(GetValue());
    return true;
  }

  public static bool operator !=(HashGroup<T0>? left, HashGroup<T0>? right)
{
    return !(left == right);
}

  public static bool operator ==(HashGroup<T0>? left, HashGroup<T0>? right)
  {
    return (object?)left == right || left is not null && left.Equals(right);
  }

  public override int GetHashCode()
  {
    return (EqualityComparer<Type>.Default.GetHashCode(GetEqualityType()) * -1521134295 +
           EqualityComparer<SelectionOptions>.Default.GetHashCode(_address)) * -1521134295 +
          EqualityComparer<T0>.Default.GetHashCode(_value!);
}

  public override bool Equals(object? obj)
  {
    return Equals(obj as HashGroup<T0>);
  }

  public bool Equals(HashGroup<T0>? other)
  {
    return (object)this == other || other is not null && GetEqualityType() == other.GetEqualityType() &&
           EqualityComparer<SelectionOptions>.Default.Equals(_address, other._address) && EqualityComparer<T0>.Default.Equals(_value, other._value);
  }

  public HashGroup<T0> Clone()
  {
    return new HashGroup<T0>(this);
  }

  public void Split(out SelectionOptions first, out T0 second)
  {
    first = GetAddress();
    second = GetValue();
  }
}
