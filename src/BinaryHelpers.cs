using System.IO;
using System.Text;

/// <summary>
/// Static helper class; FileInfoItem takes its FileName from this class's ReadName.
/// </summary>
internal static class BinaryHelpers
{
    /// <summary>
    /// Reads a fixed-length ASCII field and cuts it at its first NUL (Path methods refuse NULs on
    /// net48 and Mono).
    /// </summary>
    internal static string ReadName(BinaryReader reader, int length) => ReadText(reader, length).Split('\0')[0];

    internal static string ReadText(BinaryReader reader, int length) => Encoding.ASCII.GetString(reader.ReadBytes(length));

    /// <summary>
    /// Writes text as a NUL-padded field of length bytes; longer text throws.
    /// </summary>
    internal static void WriteName(BinaryWriter writer, string text, int length)
    {
        byte[] field = new byte[length];
        Encoding.ASCII.GetBytes(text).CopyTo(field, 0);
        writer.Write(field);
    }
}
