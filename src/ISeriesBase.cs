/*
 * An abstract base ties a view to its main form: it caches the form's renderer and viewport
 * control at construction and leaves readiness to derived types. It also nests BindingKey, a
 * value-equal key family. The base key has no fields and compares only the runtime type, while its
 * range and single kinds add bounds or an index plus a Region. Two keys must share a runtime type
 * to be equal, and their hashes begin with that type's hash before mixing in the added fields.
 */
using System.Runtime.CompilerServices;
using System.Text;

internal abstract partial class ISeriesBase : IReadiness
{
  /// <summary>
  /// Starts as the zero vector until a derived type assigns it.
  /// </summary>
  protected Bounds mousePoint = default;

  private readonly Control viewport;

  protected readonly MainForm context;

  protected readonly GlRenderer renderer;

  /// <summary>
  /// Reads the renderer and viewport once, so later changes to those form members are not seen
  /// here; pictureRenderer must be non-null or these reads throw.
  /// </summary>
  protected ISeriesBase(MainForm pictureRenderer)
  {
    context = pictureRenderer;
    renderer = pictureRenderer.renderer;
    viewport = pictureRenderer.GlViewport;
  }

  [SpecialName]
  public abstract bool IsReady();

  internal partial class BindingKey : IEquatable<BindingKey?>
  {
    protected BindingKey(BindingKey original)
    {
    }

    public BindingKey()
    {
    }

    public override string ToString()
    {
      StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873297452));
      stringBuilder.Append(Strings.Get(1873285019));
      if (AppendFields(stringBuilder))
        stringBuilder.Append(' ');
      stringBuilder.Append('}');
      return stringBuilder.ToString();
    }

    protected virtual Type GetEqualityType() => GetType();

    /// <summary>
    /// Returns false because there are no fields, so ToString writes no space before the closing
    /// brace.
    /// </summary>
    protected virtual bool AppendFields(StringBuilder b) => false;

    public static bool operator !=(BindingKey? left, BindingKey? right)
    {
      return !(left == right);
    }

    public static bool operator ==(BindingKey? left, BindingKey? right)
    {
      return (object?)left == right || left is not null && left.Equals(right);
    }

    public override int GetHashCode()
    {
      // Only the runtime type is hashed, matching Equals: two bare BindingKey instances are equal
      // and hash alike.
      return EqualityComparer<Type>.Default.GetHashCode(GetEqualityType());
    }

    public override bool Equals(object? obj)
    {
      return Equals(obj as BindingKey);
    }

    public virtual bool Equals(BindingKey? other)
    {
      // With no fields, equality reduces to the same runtime type; derived kinds call this through
      // base.Equals, so a RangeBindingKey never equals a SingleBindingKey.
      return (object)this == other || other is not null && GetEqualityType() == other.GetEqualityType();
    }

    internal sealed class RangeBindingKey : BindingKey, IEquatable<RangeBindingKey?>
    {
      internal readonly int _start;

      internal readonly int _end;

      private readonly Region _region;

      public RangeBindingKey(int start, int end, Region region)
      {
        _start = start;
        _end = end;
        _region = region;
      }

      protected RangeBindingKey(RangeBindingKey original) : base(original)
      {
        _start = original._start;
        _end = original._end;
        _region = original._region;
      }

      public override string ToString()
      {
        StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873297840));
        stringBuilder.Append(Strings.Get(1873285019));
        if (AppendFields(stringBuilder))
          stringBuilder.Append(' ');
        stringBuilder.Append('}');
        return stringBuilder.ToString();
      }

      public static bool operator !=(RangeBindingKey? left, RangeBindingKey? right)
      {
        return !(left == right);
      }

      public static bool operator ==(RangeBindingKey? left, RangeBindingKey? right)
      {
        return (object?)left == right || left is not null && left.Equals(right);
      }

      public override int GetHashCode()
      {
        // Base hash (the runtime type) first, then start, end and region, in the same order Equals
        // checks them.
        return ((base.GetHashCode() * -1521134295 +
                 EqualityComparer<int>.Default.GetHashCode(_start)) * -1521134295 +
                EqualityComparer<int>.Default.GetHashCode(_end)) * -1521134295 +
               EqualityComparer<Region>.Default.GetHashCode(_region);
      }

      public override bool Equals(object? obj)
      {
        return Equals(obj as RangeBindingKey);
      }

      public sealed override bool Equals(BindingKey? other)
      {
        // Routes through the static object.Equals, which returns false for null and otherwise
        // reaches Equals(object) and the typed overload below.
        return Equals(this, other);
      }

      public bool Equals(RangeBindingKey? other)
      {
        // base.Equals rejects null and other kinds before other! is dereferenced. Example: (2, 5,
        // r) equals (2, 5, r) when the comparer finds the regions equal, but not (5, 2, r), since
        // start and end are compared separately.
        return (object)this == other || base.Equals(other) &&
                             EqualityComparer<int>.Default.Equals(_start, other!._start) &&
                             EqualityComparer<int>.Default.Equals(_end, other._end) &&
                             EqualityComparer<Region>.Default.Equals(_region, other._region);
      }
    }

    internal sealed class SingleBindingKey : BindingKey, IEquatable<SingleBindingKey?>
    {
      private readonly int _index;

      private readonly Region _region;

      /// <summary>
      /// Stores index and region as given, with no range check.
      /// </summary>
      public SingleBindingKey(int index, Region region)
      {
        _index = index;
        _region = region;
      }

      protected SingleBindingKey(SingleBindingKey original) : base(original)
      {
        _index = original._index;
        _region = original._region;
      }

      public override string ToString()
      {
        StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873297420));
        stringBuilder.Append(Strings.Get(1873285019));
        if (AppendFields(stringBuilder))
          stringBuilder.Append(' ');
        stringBuilder.Append('}');
        return stringBuilder.ToString();
      }

      public static bool operator !=(SingleBindingKey? left, SingleBindingKey? right)
      {
        return !(left == right);
      }

      public static bool operator ==(SingleBindingKey? left, SingleBindingKey? right)
      {
        return (object?)left == right || left is not null && left.Equals(right);
      }

      public override int GetHashCode()
      {
        return (base.GetHashCode() * -1521134295 +
                EqualityComparer<int>.Default.GetHashCode(_index)) * -1521134295 +
               EqualityComparer<Region>.Default.GetHashCode(_region);
      }

      public override bool Equals(object? obj)
      {
        return Equals(obj as SingleBindingKey);
      }

      public sealed override bool Equals(BindingKey? other)
      {
        return Equals(this, other);
      }

      public bool Equals(SingleBindingKey? other)
      {
        // Same pattern: the type check happens in base.Equals, then index and region are compared.
        return (object)this == other || base.Equals(other) &&
                             EqualityComparer<int>.Default.Equals(_index, other!._index) &&
                             EqualityComparer<Region>.Default.Equals(_region, other._region);
      }
    }
  }
}
