/// <summary>
/// Pairs a ColorKey with a Bitmap: ToKey gives the key's Name as the cache key, and GetBitmap
/// returns the bitmap passed to the constructor.
/// </summary>
internal sealed record ImageCacheKey {
    private readonly ColorKey key;

    private readonly Bitmap bitmap;

    public ImageCacheKey(ColorKey key, Bitmap bitmap) {
        this.key = key;
        this.bitmap = bitmap;
    }

    protected ImageCacheKey(ImageCacheKey original) {
        key = original.key;
        bitmap = original.bitmap;
    }

    internal Bitmap GetBitmap() => bitmap;

    internal string ToKey() => key.Name;
}
