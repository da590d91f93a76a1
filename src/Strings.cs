internal static partial class Strings
{
    private static int position;

    private static byte[] data;

    /// <summary>
    /// A thread-safe cache holding one text per id, which Get fills on first use.
    /// </summary>
    private static System.Collections.Concurrent.ConcurrentDictionary<int, string> cache;

    private static Strings.m state;

    [System.Flags]
    private enum m
    {
    }

    private static int counter;

    private static int seed;

    private static short key;

    private static byte[] buffer;

    private static Strings.ChunkReader reader;

    /// <summary>
    /// The static constructor creates the cache, so it exists before the first call to Get.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static Strings()
    {
        int num;
        int num2 = -1688954863;
        num = 1980288042 ^ num2;
        Strings.cache = new System.Collections.Concurrent.ConcurrentDictionary<int, string>();
        Strings.state = (Strings.m)16 | Strings.state;
        Strings.counter += -~~-(-~-~~(812687386 + num2 + num));
    }

    /// <summary>
    /// A placeholder for the hidden text: the id's decimal digits.
    /// </summary>
    internal static string Get(int id)
    {
        // GetOrAdd may run the factory more than once when calls overlap, but all callers get the
        // one stored text. With the invariant culture, −5 gives "-5" on any system.
        return Strings.cache.GetOrAdd(id, i => i.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Keeps the stream it is given and a 4-byte buffer.
    /// </summary>
    private sealed class ChunkReader
    {
        private System.IO.Stream stream;

        private byte[] buffer;

        public ChunkReader(System.IO.Stream stream)
        {
            this.stream = stream;
            this.buffer = new byte[4];
        }
    }
}
