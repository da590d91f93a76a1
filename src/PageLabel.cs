using System;
using System.Collections.Generic;

internal sealed partial class PageLabel : IEquatable<PageLabel>
{
    internal static IEnumerable<string> EnumerateKeys()
    {
        // Both rounds yield one key per suffix, and six fixed keys follow.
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
        // This is the same string id that CatalogItems looks up as an image.
        yield return Strings.Get(1873303215);
    }
}
