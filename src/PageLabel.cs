/*
 * Pairs a colour key with a tile anchor as a label compared by value, and lists picture key names.
 * Equality and hashing both use the key and the anchor.
 */
using System;
using System.Collections.Generic;

internal sealed partial class PageLabel : IEquatable<PageLabel>
{
    internal static IEnumerable<string> EnumerateKeys()
    {
        // Two rounds of ten suffixes give 20 keys, for example the prefix followed by "1body",
        // before the six fixed keys.
        for (var round = 1; round <= 2; round++)
        {
            foreach (var suffix in Suffixes)
            {
                yield return $"{Strings.Get(1873302835)}{round}{suffix}";
            }
        }
        yield return Strings.Get(1873302859);
        yield return Strings.Get(1873302879);
        yield return Strings.Get(1873302893);
        yield return Strings.Get(1873302881);
        yield return Strings.Get(1873302902);
        yield return Strings.Get(1873303215);
    }

    private readonly ColorKey key;

    private readonly TileAnchor anchor;

    internal PageLabel(ColorKey key, TileAnchor anchor)
    {
        this.key = key;
        this.anchor = anchor;
    }

    /// <summary>
    /// The parts of the rider and bike that each need a picture, as the graphics format names them.
    /// </summary>
    internal static IEnumerable<string> Suffixes { get; } = new[] { "body", "thigh", "leg", "bike", "wheel", "susp1", "susp2", "forarm", "up_arm", "head" };

    internal ColorKey Key() => key;

    internal TileAnchor Anchor() => anchor;

    internal string Name() => key.Name;

    /// <summary>
    /// ReportBuilder.CatalogItems skips labels whose key name is empty.
    /// </summary>
    internal bool IsEmpty() => Name().Length == 0;

    public bool Equals(PageLabel other) => other is not null && key == other.key && anchor == other.anchor;

    public override bool Equals(object obj) => Equals(obj as PageLabel);

    /// <summary>
    /// Multiplication binds tighter than XOR, so this is (hash × 397) ^ anchor.
    /// </summary>
    public override int GetHashCode() => key.GetHashCode() * 397 ^ (int)anchor;
}
