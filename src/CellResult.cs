using System.IO;

/// <summary>
/// One player's body of a replay: its frames and events.
/// </summary>
internal sealed class CellResult
{
    /// <summary>
    /// The time in seconds.
    /// </summary>
    internal readonly double Time;

    private readonly bool finished;

    /// <summary>
    /// The position in each frame, 30 frames a second.
    /// </summary>
    internal readonly List<float> X, Y;

    public CellResult(BinaryReader reader, int frameCount)
    {
        // The frames, 27 bytes each (2 floats, 7 shorts, 5 bytes, stored column by column): only
        // the position columns are kept.
        X = ReadColumn(reader, frameCount);
        Y = ReadColumn(reader, frameCount);
        reader.BaseStream.Seek(19L * frameCount, SeekOrigin.Current);
        double time = 0d;
        int type = -1;
        // Each event: double time, short object index, byte type, byte pad, float value.
        for (int i = reader.ReadInt32(); i > 0; i--)
        {
            time = reader.ReadDouble();
            reader.ReadInt16();
            type = reader.ReadByte();
            reader.ReadByte();
            reader.ReadSingle();
        }
        // The end marker.
        reader.ReadInt32();
        // The body alone cannot tell which object is the flower, so the format's usual rule is
        // taken: a body that ends with an object touch (type 0) ended at the flower. An apple
        // touch is followed by its apple event. So IsUnfinished (the other body ended
        // otherwise) lets FileInfoItem take the finishing body's time in a two-player replay.
        finished = type == 0;
        Time = finished ? new Direction(time).ToSeconds() : frameCount / 30d;
    }

    /// <summary>
    /// Grows as it reads, so a count past the end of the file ends in EndOfStreamException, not in
    /// one large allocation.
    /// </summary>
    private static List<float> ReadColumn(BinaryReader reader, int frameCount)
    {
        var column = new List<float>();
        for (int i = 0; i < frameCount; i++)
        {
            column.Add(reader.ReadSingle());
        }
        return column;
    }

    internal bool IsFinished() => finished;

    internal bool IsUnfinished() => !IsFinished();
}
