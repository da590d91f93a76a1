/*
 * Builds status lines and lists catalog labels: every non-empty label in Records, then a texture
 * label if an image of a fixed name exists.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ReportBuilder : IDisposable
{
    internal static IEnumerable<string> StatusLines(int value)
    {
        yield return $"{Strings.Get(1873303155)}{value}";
        yield return $"{Strings.Get(1873303175)}{value}";
        yield return $"{Strings.Get(1873303194)}{value}";
    }

    /// <summary>
    /// The image of that name, or null; names are kept lowercased.
    /// </summary>
    internal ImageCacheKey FindImage(string name) => Images.TryGetValue(name.ToLower(), out var image) ? image : null;

    internal IEnumerable<PageLabel> CatalogItems()
    {
        foreach (var label in Records.Values)
        {
            if (label.IsEmpty())
            {
                continue;
            }
            yield return label;
        }
        // This key also ends PageLabel.EnumerateKeys; FindImage lowercases it before the lookup.
        var image = FindImage(Strings.Get(1873303215));
        if (image != null)
        {
            yield return new PageLabel(new ColorKey(image.ToKey(), TextureKind.Texture, LayerKind.Ground, 500), TileAnchor.Palette0);
        }
    }
}
