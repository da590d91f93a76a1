/*
 * Owns a temporary folder used by the other test classes and builds their sample level, Level(id),
 * which has two polygons (one of them grass), three objects, one picture, two single-player best
 * times and one multiplayer best time. The tests check the PCX decoder on a hand-written image,
 * the refusal of a bad graphics header, the level file round trip and its refusal of a changed
 * version byte or a truncated file, replay parsing through FileInfoItem, which looks up the
 * replayed level under DefaultPath, and the text of the level info dialog.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;

public sealed class FormatTests : IDisposable
{
    /// <summary>
    /// Created when an instance is constructed, and deleted with everything in it by Dispose.
    /// </summary>
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    // The level files' extension as the levels folder matches it, in upper case.
    internal string LevelPath(string name) => Path.Combine(dir, name + Path.GetExtension(Strings.Get(1873284976)).ToUpper());

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// The id is the only input, so levels built with the same id are equal, and tests compare
    /// against a fresh call instead of keeping a copy.
    /// </summary>
    internal static Entry Level(int id)
    {
        var entry = new Entry { Id = id, Name = "Test level", Graphics = "gfx", Ground = "ground", Sky = "sky" };
        entry.Polygons.Add(new Region(new List<Bounds> { new Bounds(0, 0), new Bounds(10, 0), new Bounds(10, 5), new Bounds(0, 5) }));
        entry.Polygons.Add(new Region(new List<Bounds> { new Bounds(1, 1), new Bounds(2, 1), new Bounds(2, 2) }, true));
        entry.Objects.Add(new ChartItem(new Bounds(1, 2), LayerMode.Start, MatchKind.Exact));
        entry.Objects.Add(new ChartItem(new Bounds(3, 4), LayerMode.Apple, MatchKind.EndsWith, 9));
        entry.Objects.Add(new ChartItem(new Bounds(8, 4), LayerMode.Flower, MatchKind.Exact));
        entry.Pictures.Add(new KeyedValue.Segment(LayerKind.Sky, 600, new Bounds(5, 5), new ImageCacheKey(new ColorKey("tree", TextureKind.Picture, LayerKind.Sky, 600), null)));
        entry.BestTimes.Single.Count = 2;
        // Times are in hundredths: 6250 + 7000 = 13250 reads back as a single-player total of
        // 132.5 seconds, and the multiplayer 4321 shows as 43.21.
        entry.BestTimes.Single.Times[0] = 6250;
        entry.BestTimes.Single.Times[1] = 7000;
        entry.BestTimes.Single.First[0] = "Ann";
        entry.BestTimes.Multi.Count = 1;
        entry.BestTimes.Multi.Times[0] = 4321;
        entry.BestTimes.Multi.First[0] = "Bo";
        entry.BestTimes.Multi.Second[0] = "Cy";
        // Run last so the bounds cover all the polygons: the rectangle gives a width of 10 and a
        // height of 5.
        entry.UpdateBounds();
        return entry;
    }

    [Fact]
    public void PcxDecodesRunsToOpaquePixels()
    {
        var stream = new MemoryStream();
        var w = new BinaryWriter(stream);
        // A 3x2 picture of 4-byte lines: [1,1,1,2] from a run of three, then [0,2,1,1].
        w.Write(new byte[] { 10, 5, 1, 8, 0, 0, 0, 0, 2, 0, 1, 0 });
        // With the plane count, the bytes-per-line field and the padding below, the header fills
        // the fixed 128 PCX bytes: 12 + 53 + 1 + 2 + 60.
        w.Write(new byte[53]);
        w.Write((byte)1);
        // Lines are 4 bytes for a width of 3, so the fourth byte of each line is padding that is
        // not a pixel.
        w.Write((short)4);
        w.Write(new byte[60]);
        // The trailing 12 comes before the 768-byte palette that closes the file.
        w.Write(new byte[] { 0xC3, 1, 2, 0, 2, 0xC2, 1, 12 });
        var palette = new byte[768];
        // Entry 1 gets only its red byte and entry 2 only its blue byte, while entry 0 stays
        // black. Row two, [0,2,1], therefore reads black, blue, red.
        palette[3] = 255;
        palette[8] = 255;
        w.Write(palette);
        stream.Position = 0;
        using (var bitmap = new BitmapLoader(stream).ToBitmap())
        {
            Assert.Equal(new Size(3, 2), bitmap.Size);
            Assert.Equal(new[] { Color.Red, Color.Red, Color.Red, Color.Black, Color.Blue, Color.Red }.Select(c => c.ToArgb()),
                Enumerable.Range(0, 6).Select(i => bitmap.GetPixel(i % 3, i / 3).ToArgb()));
        }
    }

    [Fact]
    public void GraphicsFileIsRefusedAtItsHeader()
    {
        string path = Path.Combine(dir, "gfx");
        File.WriteAllBytes(path, new byte[64]);
        // Sixty-four zero bytes are not a valid header, and the error message must name the
        // refused file.
        Assert.Contains(path, Assert.ThrowsAny<Exception>(() => new ReportBuilder(path)).Message);
    }

    [Fact]
    public void LevelRoundTripsAndBadFilesAreRefused()
    {
        string path = LevelPath("round");
        Level(7).Save(path);
        var entry = Entry.Load(path);
        Assert.Equal(new object[] { 7, "Test level", "gfx", "ground", "sky" }, new object[] { entry.Id, entry.Name, entry.Graphics, entry.Ground, entry.Sky });
        Assert.Equal(Level(7).Polygons.SelectMany(r => r.Parts), entry.Polygons.SelectMany(r => r.Parts));
        Assert.Equal(new[] { false, true }, entry.Polygons.Select(r => r.Grass));
        Assert.Equal(new[] { (new Bounds(1, 2), LayerMode.Start, MatchKind.Exact, 1), (new Bounds(3, 4), LayerMode.Apple, MatchKind.EndsWith, 9), (new Bounds(8, 4), LayerMode.Flower, MatchKind.Exact, 1) },
            entry.Objects.Select(o => (o.GetPosition(), o.Kind, o.Mode, o.Animation)));
        Assert.Equal(new KeyedValue.Segment(LayerKind.Sky, 600, new Bounds(5, 5), new ImageCacheKey(new ColorKey("tree", TextureKind.Picture, LayerKind.Sky, 600), null)), entry.Pictures.Single());
        // Only two single-player times were stored, so the third row reads empty.
        Assert.Equal(new[] { Level(7).BestTimes.SingleRow(0), Level(7).BestTimes.SingleRow(1), "" }, new[] { entry.BestTimes.SingleRow(0), entry.BestTimes.SingleRow(1), entry.BestTimes.SingleRow(2) });
        Assert.Equal(Level(7).BestTimes.MultiRow(0), entry.BestTimes.MultiRow(0));
        Assert.Equal(132.5, entry.BestTimes.SingleTotal(), 6);
        Assert.Equal(new[] { 10d, 5d }, new[] { entry.Width(), entry.Height() });

        byte[] bytes = File.ReadAllBytes(path);
        // Byte 3 is a digit character, and changing it to '0' makes Load refuse the file.
        Assert.Equal(49, bytes[3]);
        // The level id is stored as a 32-bit integer at offset 7.
        Assert.Equal(7, BitConverter.ToInt32(bytes, 7));
        bytes[3] = (byte)'0';
        File.WriteAllBytes(path, bytes);
        Assert.Throws<InvalidDataException>(() => Entry.Load(path));
        Level(7).Save(path);
        // Truncating the saved file to 300 bytes makes the read run off its end.
        File.WriteAllBytes(path, File.ReadAllBytes(path).Take(300).ToArray());
        Assert.Throws<EndOfStreamException>(() => Entry.Load(path));
    }

    /// <summary>
    /// Writes a replay body: zeroed frames of 27 bytes each, then an event count of 2, then two
    /// 16-byte events, the first of type 1 at time 1 and the last as given, then a fixed four-byte
    /// end value.
    /// </summary>
    private static void Body(BinaryWriter w, int frames, byte lastEvent, double lastTime)
    {
        w.Write(new byte[27 * frames]);
        w.Write(2);
        foreach (var (time, type) in new[] { (1d, (byte)1), (lastTime, lastEvent) })
        {
            w.Write(time);
            w.Write((short)0);
            w.Write(type);
            w.Write((byte)0);
            w.Write(0f);
        }
        w.Write(0x00492F75);
    }

    internal string Replay(string level, int id, bool multi)
    {
        // The replay is named after the level, and the level name goes into the header lower-cased
        // with the level extension.
        string path = Path.Combine(dir, level + ".rec");
        using (var w = new BinaryWriter(File.Create(path)))
        {
            var header = new MemoryStream();
            var h = new BinaryWriter(header);
            h.Write(131);
            h.Write(multi ? 1 : 0);
            h.Write(0);
            h.Write(id);
            BinaryHelpers.WriteName(h, level.ToLower() + Path.GetExtension(Strings.Get(1873284976)), 12);
            h.Write(0);
            // The frame count is written before the header, and in two-player replays the second
            // part repeats both.
            w.Write(60);
            w.Write(header.ToArray());
            // A single player ends on a ground touch; in two-player replays the second touches an object.
            Body(w, 60, 1, 20);
            if (multi)
            {
                w.Write(90);
                w.Write(header.ToArray());
                Body(w, 90, 0, 10);
            }
        }
        return path;
    }

    [Fact]
    public void ReplayFindsItsLevelAndTime()
    {
        AppState.session = new AppSettings();
        AppState.session.general.DefaultPath = dir;
        Level(42).Save(LevelPath("LVTEST"));
        // A level file too short to read, used by the replay named "short" below.
        File.WriteAllBytes(LevelPath("SHORT"), new byte[5]);

        var single = FileInfoItem.FromFile(Replay("lvtest", 42, false));
        // The stored name is the lower-cased one, while FoundPath is the upper-case file that was
        // saved under DefaultPath.
        Assert.Equal("lvtest" + Path.GetExtension(Strings.Get(1873284976)), single.FileName);
        Assert.Equal(LevelPath("LVTEST"), single.FoundPath);
        Assert.Equal(new object[] { false, false, 2d, true }, new object[] { single.IsMismatch, single.HasRange, single.MaxDuration, single.Exists() });
        var multi = FileInfoItem.FromFile(Replay("lvtest", 42, true));
        Assert.Equal(new object[] { true, new Direction(10).ToSeconds() }, new object[] { multi.HasRange, multi.MaxDuration });
        // The multiplayer maximum comes from the second part's last event at time 10, and formats
        // to three decimals.
        Assert.Equal("0:22.894", Formatter.FormatTime(multi.MaxDuration, 3));

        // The replay's level id 43 differs from the level's 42, so it is reported as a mismatch.
        Assert.True(FileInfoItem.FromFile(Replay("lvtest", 43, false)).IsMismatch);
        var missing = FileInfoItem.FromFile(Replay("nolevel", 42, false));
        // With no level of that name, FoundPath stays null and Exists is false, but reading the
        // replay still succeeds.
        Assert.Equal(new object[] { null, false }, new object[] { missing.FoundPath, missing.Exists() });
        Assert.Throws<ReplayReadException>(() => FileInfoItem.FromFile(Replay("short", 42, false)));
        string cut = Replay("lvtest", 42, false);
        File.WriteAllBytes(cut, File.ReadAllBytes(cut).Take(100).ToArray());
        // A replay cut to 100 bytes, and one of 8 zero bytes, both fail to read with
        // ReplayReadException.
        Assert.Throws<ReplayReadException>(() => FileInfoItem.FromFile(cut));
        File.WriteAllBytes(cut, new byte[8]);
        Assert.Throws<ReplayReadException>(() => FileInfoItem.FromFile(cut));
    }

    [Fact]
    public void DialogShowsTheLevel()
    {
        var entry = Level(7);
        using (var form = new ResultsForm(entry, new SelectionOptions("a.lev")))
        {
            Assert.EndsWith("a.lev", form.Text);
            // The numbers 2, 7 and 1 equal the sample level's count of polygons, of vertices (4 +
            // 3) and of grass polygons.
            Assert.StartsWith(Strings.Get(1873295852) + "2" + Strings.Get(1873295869) + "7" + Strings.Get(1873295368) + "1", form.SummaryBox.Text);
            var boxes = form.Controls.OfType<TextBox>().Select(box => box.Text).ToList();
            // Each best-time box ends with its table's total: 132.5 for single player and 43.21
            // for multiplayer.
            Assert.Contains(boxes, text => text.Contains(entry.BestTimes.SingleRow(1)) && text.EndsWith(Formatter.FormatTime(132.5, 3)));
            Assert.Contains(boxes, text => text.Contains(entry.BestTimes.MultiRow(0)) && text.EndsWith(Formatter.FormatTime(43.21, 3)));
        }
    }
}
