using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// A level: its polygons, objects, pictures and best times, and its level file.
/// </summary>
internal sealed class Entry
{
    /// <summary>
    /// The level file's magic; its 4th character is the format version ('1').
    /// </summary>
    private const string Magic = "POT14";

    internal readonly List<Region> Polygons = new List<Region>();

    /// <summary>
    /// The objects.
    /// </summary>
    internal readonly List<ChartItem> Objects = new List<ChartItem>();

    /// <summary>
    /// The pictures.
    /// </summary>
    internal readonly List<KeyedValue> Pictures = new List<KeyedValue>();

    internal readonly TopTen BestTimes = new TopTen();

    internal string Name = "", Graphics = "", Ground = "", Sky = "";

    internal int Id;

    internal Bounds Min, Max;

    /// <summary>
    /// An internal level's name carries its number in characters 6-7. Its fixed prefix is a hidden
    /// text not held in this code, so only the two digits are tested.
    /// </summary>
    internal static bool IsInternalName(string name) => name.Length >= 8 && char.IsDigit(name[6]) && char.IsDigit(name[7]);

    // The counts ResultsForm lists; its labels are hidden texts, so which count each label names
    // is a guess.
    internal int PolygonCount() => Polygons.Count;

    internal int VertexCount() => Polygons.Sum(region => region.Parts.Count);

    internal int GrassCount() => Polygons.Count(region => region.Grass);

    internal int GrassVertexCount() => Polygons.Where(region => region.Grass).Sum(region => region.Parts.Count);

    internal int GroundCount() => PolygonCount() - GrassCount();

    internal int GroundVertexCount() => VertexCount() - GrassVertexCount();

    internal int ObjectCount() => Objects.Count;

    internal int AppleCount() => Count(LayerMode.Apple);

    internal int KillerCount() => Count(LayerMode.Killer);

    internal int FlowerCount() => Count(LayerMode.Flower);

    internal int StartCount() => Count(LayerMode.Start);

    private int Count(LayerMode kind) => Objects.Count(item => item.Kind == kind);

    /// <summary>
    /// The width, from the last UpdateBounds.
    /// </summary>
    internal double Width() => Max.X - Min.X;

    internal double Height() => Max.Y - Min.Y;

    /// <summary>
    /// The smallest box around the polygons; zero for a level without any.
    /// </summary>
    internal void UpdateBounds()
    {
        var points = Polygons.SelectMany(region => region.Parts).DefaultIfEmpty().ToList();
        Min = new Bounds(points.Min(point => point.X), points.Min(point => point.Y));
        Max = new Bounds(points.Max(point => point.X), points.Max(point => point.Y));
    }

    /// <summary>
    /// Reads a level file of the current format.
    /// </summary>
    internal static Entry Load(string path)
    {
        var entry = new Entry();
        using (var reader = new BinaryReader(File.OpenRead(path)))
        {
            if (BinaryHelpers.ReadText(reader, 5) != Magic)
            {
                throw new InvalidDataException(path);
            }
            // The low 16 bits of the id, then the id; then the four integrity sums.
            reader.ReadInt16();
            entry.Id = reader.ReadInt32();
            reader.ReadBytes(32);
            entry.Name = BinaryHelpers.ReadName(reader, 51);
            entry.Graphics = BinaryHelpers.ReadName(reader, 16);
            entry.Ground = BinaryHelpers.ReadName(reader, 10);
            entry.Sky = BinaryHelpers.ReadName(reader, 10);
            // Each count is stored as a double with a fraction added.
            for (int i = (int)reader.ReadDouble(); i > 0; i--)
            {
                bool grass = reader.ReadInt32() != 0;
                var parts = new List<Bounds>();
                for (int n = reader.ReadInt32(); n > 0; n--)
                {
                    parts.Add(new Bounds(reader.ReadDouble(), reader.ReadDouble()));
                }
                entry.Polygons.Add(new Region(parts, grass));
            }
            for (int i = (int)reader.ReadDouble(); i > 0; i--)
            {
                // The file numbers animations from 0, the items from 1.
                entry.Objects.Add(new ChartItem(new Bounds(reader.ReadDouble(), reader.ReadDouble()), (LayerMode)reader.ReadInt32(), (MatchKind)reader.ReadInt32(), reader.ReadInt32() + 1));
            }
            for (int i = (int)reader.ReadDouble(); i > 0; i--)
            {
                string picture = BinaryHelpers.ReadName(reader, 10), texture = BinaryHelpers.ReadName(reader, 10), mask = BinaryHelpers.ReadName(reader, 10);
                var position = new Bounds(reader.ReadDouble(), reader.ReadDouble());
                int distance = reader.ReadInt32();
                var clipping = (LayerKind)reader.ReadInt32();
                entry.Pictures.Add(picture.Length > 0
                    ? new KeyedValue.Segment(clipping, distance, position, Image(picture, TextureKind.Picture, clipping, distance))
                    : new KeyedValue.DualExtraKey(clipping, distance, position, Image(texture, TextureKind.Texture, clipping, distance), Image(mask, TextureKind.Mask, clipping, distance)));
            }
            // The end-of-data marker.
            reader.ReadInt32();
            var topTen = new BinaryReader(new MemoryStream(Crypt(reader.ReadBytes(688))));
            entry.BestTimes.Single.Read(topTen);
            entry.BestTimes.Multi.Read(topTen);
        }
        entry.UpdateBounds();
        return entry;
    }

    /// <summary>
    /// A picture named in the level; its bitmap comes from the graphics file, not from here.
    /// </summary>
    private static ImageCacheKey Image(string name, TextureKind kind, LayerKind layer, int distance) => new ImageCacheKey(new ColorKey(name, kind, layer, distance), null);

    internal void Save(string path)
    {
        using (var writer = new BinaryWriter(File.Create(path)))
        {
            writer.Write(System.Text.Encoding.ASCII.GetBytes(Magic));
            writer.Write((short)Id);
            writer.Write(Id);
            double sum = Polygons.SelectMany(region => region.Parts).Sum(point => point.X + point.Y)
                + Objects.Sum(item => item.GetPosition().X + item.GetPosition().Y + (int)item.Kind)
                + Pictures.Sum(picture => picture.Position.X + picture.Position.Y);
            double check = sum * 3247.764325643;
            writer.Write(check);
            // The game checks that each of the other three plus the first lies in its own range;
            // 20000 lies in all three.
            for (int i = 0; i < 3; i++)
            {
                writer.Write(20000d - check);
            }
            BinaryHelpers.WriteName(writer, Name, 51);
            BinaryHelpers.WriteName(writer, Graphics, 16);
            BinaryHelpers.WriteName(writer, Ground, 10);
            BinaryHelpers.WriteName(writer, Sky, 10);
            writer.Write(Polygons.Count + 0.4643643);
            foreach (var region in Polygons)
            {
                writer.Write(region.Grass ? 1 : 0);
                writer.Write(region.Parts.Count);
                foreach (var point in region.Parts)
                {
                    writer.Write(point.X);
                    writer.Write(point.Y);
                }
            }
            writer.Write(Objects.Count + 0.4643643);
            foreach (var item in Objects)
            {
                writer.Write(item.GetPosition().X);
                writer.Write(item.GetPosition().Y);
                writer.Write((int)item.Kind);
                writer.Write((int)item.Mode);
                writer.Write(item.Animation - 1);
            }
            writer.Write(Pictures.Count + 0.2345672);
            foreach (var picture in Pictures)
            {
                picture.Write(writer);
            }
            writer.Write(0x0067103A);
            var topTen = new MemoryStream();
            BestTimes.Single.Write(new BinaryWriter(topTen));
            BestTimes.Multi.Write(new BinaryWriter(topTen));
            writer.Write(Crypt(topTen.ToArray()));
            writer.Write(0x00845D52);
        }
    }

    /// <summary>
    /// The top-ten block's cipher; the same pass encrypts and decrypts.
    /// </summary>
    private static byte[] Crypt(byte[] data)
    {
        short a = 0x15, b = 0x2637;
        for (int i = 0; i < data.Length; i++)
        {
            data[i] ^= (byte)a;
            b += (short)(a % 0xD3D * 0xD3D);
            a = (short)(b * 0x1F + 0xD3D);
        }
        return data;
    }
}

/// <summary>
/// A level's best times: the single-player and the two-player table.
/// </summary>
internal sealed class TopTen
{
    internal readonly TimeTable Single = new TimeTable(), Multi = new TimeTable();

    internal string SingleRow(int row) => Single.Row(row, false);

    internal string MultiRow(int row) => Multi.Row(row, true);

    internal double SingleTotal() => Single.Total();

    internal double MultiTotal() => Multi.Total();
}

internal sealed class TimeTable
{
    internal int Count;

    /// <summary>
    /// In hundredths of a second.
    /// </summary>
    internal readonly int[] Times = new int[10];

    internal readonly string[] First = Enumerable.Repeat("", 10).ToArray(), Second = Enumerable.Repeat("", 10).ToArray();

    /// <summary>
    /// The time and the player's name, and with both the partner's; empty past Count.
    /// </summary>
    internal string Row(int row, bool both) => row >= Count ? "" : Formatter.FormatTime(Times[row] / 100d, 2) + " " + First[row] + (both ? " " + Second[row] : "");

    /// <summary>
    /// The sum of the listed times, in seconds.
    /// </summary>
    internal double Total() => Times.Take(Count).Sum() / 100d;

    internal void Read(BinaryReader reader)
    {
        Count = reader.ReadInt32();
        for (int i = 0; i < 10; i++)
        {
            Times[i] = reader.ReadInt32();
        }
        for (int i = 0; i < 10; i++)
        {
            First[i] = BinaryHelpers.ReadName(reader, 15);
        }
        for (int i = 0; i < 10; i++)
        {
            Second[i] = BinaryHelpers.ReadName(reader, 15);
        }
    }

    internal void Write(BinaryWriter writer)
    {
        writer.Write(Count);
        Array.ForEach(Times, writer.Write);
        Array.ForEach(First, name => BinaryHelpers.WriteName(writer, name, 15));
        Array.ForEach(Second, name => BinaryHelpers.WriteName(writer, name, 15));
    }
}
