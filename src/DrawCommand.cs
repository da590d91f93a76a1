/*
 * Draw commands compared by value: the abstract base holds bounds, order and layer, and two sealed
 * nested kinds add a name or a pair of strings. Equality requires the same runtime type plus equal
 * base fields and equal extra fields, so a text command and a named command never match even with
 * identical base fields. Hashes mix the runtime type, the base fields and then the extra fields,
 * so equal commands get equal hashes. Comparisons made through a DrawCommand reference are
 * forwarded to the derived typed Equals.
 */
using System.Text;

internal abstract partial class DrawCommand : IEquatable<DrawCommand?>
{
  private readonly Bounds _bounds;

  private readonly int _order;

  private readonly LayerKind _layer;

  protected DrawCommand(Bounds timer, int num, LayerKind pan)
  {
    _bounds = timer;
    _order = num;
    _layer = pan;
  }

  protected DrawCommand(DrawCommand original)
  {
    _bounds = original._bounds;
    _order = original._order;
    _layer = original._layer;
  }

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873284843));
    stringBuilder.Append(Strings.Get(1873285019));
    if (AppendFields(stringBuilder))
      stringBuilder.Append(' ');
    stringBuilder.Append('}');
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Virtual and based on GetType(), so a base-level comparison already rejects pairs of different
  /// concrete kinds.
  /// </summary>
  protected virtual Type GetEqualityType() => GetType();

  protected virtual bool AppendFields(StringBuilder b)
  {
    // Joins the three base fields with ", "; returning true makes ToString add a space before the
    // closing brace.
    b.Append(string.Join(", ", _bounds, _order, _layer));
    return true;
  }

  public static bool operator !=(DrawCommand? left, DrawCommand? right)
  {
    return !(left == right);
  }

  public static bool operator ==(DrawCommand? left, DrawCommand? right)
  {
    return (object?)left == right || left is not null && left.Equals(right);
  }

  public override int GetHashCode()
  {
    return ((EqualityComparer<Type>.Default.GetHashCode(GetEqualityType()) * -1521134295 +
             EqualityComparer<Bounds>.Default.GetHashCode(_bounds)) * -1521134295 +
            EqualityComparer<int>.Default.GetHashCode(_order)) * -1521134295 +
           EqualityComparer<LayerKind>.Default.GetHashCode(_layer);
  }

  public override bool Equals(object? obj)
  {
    return Equals(obj as DrawCommand);
  }

  public virtual bool Equals(DrawCommand? other)
  {
    // Checks, in order, same instance, non-null, same runtime type and then each base field; the
    // derived typed Equals methods call this through base.Equals to cover the shared part.
    return (object)this == other || other is not null && GetEqualityType() == other.GetEqualityType() &&
           EqualityComparer<Bounds>.Default.Equals(_bounds, other._bounds) && EqualityComparer<int>.Default.Equals(_order, other._order) &&
           EqualityComparer<LayerKind>.Default.Equals(_layer, other._layer);
  }

  internal sealed class TextDrawCommand : DrawCommand, IEquatable<TextDrawCommand?>
  {
    private readonly string _objectName;

    public TextDrawCommand(string objectName, Bounds timer, int num, LayerKind pan) : base(timer, num, pan)
    {
      _objectName = objectName;
    }

    protected TextDrawCommand(TextDrawCommand original) : base(original)
    {
      _objectName = original._objectName;
    }

    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873284721));
      stringBuilder.Append(Strings.Get(1873285019));
      if (AppendFields(stringBuilder))
        stringBuilder.Append(' ');
      stringBuilder.Append('}');
      return stringBuilder.ToString();
    }

    public static bool operator !=(TextDrawCommand? left, TextDrawCommand? right)
    {
      return !(left == right);
    }

    public static bool operator ==(TextDrawCommand? left, TextDrawCommand? right)
    {
      return (object?)left == right || left is not null && left.Equals(right);
    }

    public override int GetHashCode()
    {
      // Builds on the base hash, which already includes the runtime type and the base fields, then
      // folds in the name; a null name adds 0.
      return base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_objectName);
    }

    public override bool Equals(object? obj)
    {
      return Equals(obj as TextDrawCommand);
    }

    public sealed override bool Equals(DrawCommand? other)
    {
      // Goes through the static object.Equals, which handles same-instance and null, then calls
      // Equals(object) here, which casts and reaches the typed overload; a command of another kind
      // casts to null and compares false.
      return Equals(this, other);
    }

    public bool Equals(TextDrawCommand? other)
    {
      // If other is null, base.Equals returns false and short-circuits, so the null-forgiving
      // access to other._objectName is reached only with a non-null argument.
      return (object)this == other || base.Equals(other) && EqualityComparer<string>.Default.Equals(_objectName, other!._objectName);
    }
  }

  internal sealed class NamedDrawCommand : DrawCommand, IEquatable<NamedDrawCommand?>
  {
    private readonly string _launch;

    private readonly string _fileName;

    public NamedDrawCommand(string launch, string fileName, Bounds timer, int num, LayerKind pan) : base(timer, num, pan)
    {
      _launch = launch;
      _fileName = fileName;
    }

    protected NamedDrawCommand(NamedDrawCommand original) : base(original)
    {
      _launch = original._launch;
      _fileName = original._fileName;
    }

    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873284772));
      stringBuilder.Append(Strings.Get(1873285019));
      if (AppendFields(stringBuilder))
        stringBuilder.Append(' ');
      stringBuilder.Append('}');
      return stringBuilder.ToString();
    }

    public static bool operator !=(NamedDrawCommand? left, NamedDrawCommand? right)
    {
      return !(left == right);
    }

    public static bool operator ==(NamedDrawCommand? left, NamedDrawCommand? right)
    {
      return (object?)left == right || left is not null && left.Equals(right);
    }

    public override int GetHashCode()
    {
      return (base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_launch)) * -1521134295 +
             EqualityComparer<string>.Default.GetHashCode(_fileName);
    }

    public override bool Equals(object? obj)
    {
      return Equals(obj as NamedDrawCommand);
    }

    public sealed override bool Equals(DrawCommand? other)
    {
      // Same routing as in the text command: a command of another kind casts to null and compares
      // unequal.
      return Equals(this, other);
    }

    public bool Equals(NamedDrawCommand? other)
    {
      return (object)this == other || base.Equals(other) && EqualityComparer<string>.Default.Equals(_launch, other!._launch) &&
             EqualityComparer<string>.Default.Equals(_fileName, other._fileName);
    }
  }
}
