/*
 * Value-style key over four fields: two keys are equal when both are BitmapKey and every field
 * matches through the default equality comparers. GetHashCode mixes the same fields, so equal keys
 * hash alike. The operators route through Equals, and ToString builds a brace-wrapped dump from
 * AppendFields.
 */
using System.Text;

internal sealed partial class BitmapKey : IEquatable<BitmapKey?>
{
  private readonly ImageCacheKey _pieceLeft;

  private readonly Bitmap _pieceRight;

  private readonly int _rotation;

  private readonly int _index;

  public override string ToString()
  {
    StringBuilder stringBuilder = new StringBuilder(Strings.Get(1873309633));
    stringBuilder.Append(Strings.Get(1873285019));
    if (AppendFields(stringBuilder))
      stringBuilder.Append(' ');
    stringBuilder.Append('}');
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Fixed rather than GetType(), which gives the same result here because the class is sealed; it
  /// still feeds the hash, so the key's type is part of it.
  /// </summary>
  private Type GetEqualityType() => typeof(BitmapKey);

  private bool AppendFields(StringBuilder b)
  {
    b.Append(string.Join(", ", _pieceLeft, _pieceRight, _rotation, _index));
    return true;
  }

  public static bool operator !=(BitmapKey? left, BitmapKey? right)
  {
    return !(left == right);
  }

  public static bool operator ==(BitmapKey? left, BitmapKey? right)
  {
    // The reference test settles both-null and same-instance; otherwise a null left gives false
    // and a non-null left defers to Equals.
    return (object?)left == right || left is not null && left.Equals(right);
  }

  public override int GetHashCode()
  {
    // Starts from the type's hash, then for each field multiplies by the same constant and adds
    // that field's hash; a null _pieceRight contributes 0.
    return (((EqualityComparer<Type>.Default.GetHashCode(GetEqualityType()) * -1521134295 +
               EqualityComparer<ImageCacheKey>.Default.GetHashCode(_pieceLeft)) * -1521134295 +
              EqualityComparer<Bitmap>.Default.GetHashCode(_pieceRight)) * -1521134295 +
             EqualityComparer<int>.Default.GetHashCode(_rotation)) * -1521134295 +
            EqualityComparer<int>.Default.GetHashCode(_index);
  }

  public override bool Equals(object? obj)
  {
    return Equals(obj as BitmapKey);
  }

  public bool Equals(BitmapKey? other)
  {
    return (object)this == other || other is not null && GetEqualityType() == other.GetEqualityType() &&
                                  EqualityComparer<ImageCacheKey>.Default.Equals(_pieceLeft, other._pieceLeft) &&
                                  EqualityComparer<Bitmap>.Default.Equals(_pieceRight, other._pieceRight) &&
                                  EqualityComparer<int>.Default.Equals(_rotation, other._rotation) &&
                                  EqualityComparer<int>

                                    .Default.Equals(_index, other._index);
  }

  public BitmapKey(ImageCacheKey pieceLeft, Bitmap? pieceRight, int rotation, int index)
  {
    _pieceLeft = pieceLeft;
    _pieceRight = pieceRight;
    _rotation = rotation;
    _index = index;
  }

  protected BitmapKey(BitmapKey original)
  {
    _pieceLeft = original._pieceLeft;
    _pieceRight = original._pieceRight;
    _rotation = original._rotation;
    _index = original._index;
  }
}
