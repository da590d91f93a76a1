using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

internal static partial class Startup
{
    private static bool initialized;

    private static readonly SettingsStore Settings = new SettingsStore();

    /// <summary>
    /// The form is shown before its preparation finishes, and pages are opened only after
    /// PrepareAsync completes, so Open never sees an unprepared form; registration with Windows()
    /// comes last. Being async void, the method returns to its caller at the first await, and
    /// callers cannot await it or catch exceptions raised after that point.
    /// </summary>
    private static async void ShowForm(HashGroup<FileInfoItem> pages)
    {
        ViewerForm form = new ViewerForm();
        form.Show();
        // Control returns to the caller here; Open and Register run when PrepareAsync finishes, on
        // the captured Windows Forms synchronization context.
        await form.PrepareAsync();
        form.Open(pages);
        Windows().Register(form);
    }
}

internal sealed partial class ResultsForm : FormBase
{
    /// <summary>
    /// Every count, size and best time shown in the form is read from this entry during
    /// construction; nothing is refreshed afterwards.
    /// </summary>
    private readonly Entry entry;

    private IContainer components;

    internal TextBox SummaryBox;

    internal Label FirstLabel;

    internal Label SecondLabel;

    internal Button CloseButton;

    private TextBox firstTimesBox;

    private TextBox secondTimesBox;

    internal ResultsForm(Entry source, SelectionOptions options)
    {
        InitializeComponent();
        entry = source;
        // With no options the title uses the plain text. Otherwise the title text is followed by
        // options.GetPath().
        if (options != null)
        {
            base.Text = Strings.Get(1873295781) + options.GetPath();
        }
        else
        {
            base.Text = Strings.Get(1873295823);
        }
        // The summary joins the entry's counts in a fixed order, each after its own label text,
        // and the width and height are formatted with the same format string.
        SummaryBox.Text = Strings.Get(1873295852) + entry.PolygonCount() + Strings.Get(1873295869) + entry.VertexCount() + Strings.Get(1873295368) + entry.GrassCount() + Strings.Get(1873295378) + entry.GrassVertexCount() + Strings.Get(1873295412) + entry.GroundCount() + Strings.Get(1873295453) + entry.GroundVertexCount() + Strings.Get(1873295462) + entry.Pictures.Count + Strings.Get(1873295472) + entry.ObjectCount() + Strings.Get(1873295489) + entry.AppleCount() + Strings.Get(1873295507) + entry.KillerCount() + Strings.Get(1873295549) + entry.FlowerCount() + Strings.Get(1873295560) + entry.StartCount() + Strings.Get(1873295579) + entry.Width().ToString(Strings.Get(1873284974)) + Strings.Get(1873295595) + entry.Height().ToString(Strings.Get(1873284974));
        firstTimesBox.Text = string.Empty;
        // The bound is inclusive, so there are ten rows, indexed 0 to 9 and printed as 1 to 10.
        for (int i = 0; i <= 9; i++)
        {
            // Rows 1 to 9 get this prefix and row 10 does not, so the one-digit row numbers carry
            // extra text before them.
            if (i < 9)
            {
                firstTimesBox.Text += Strings.Get(1873295604);
            }
            // Each row is the one-based number, a separator, SingleRow with the zero-based index,
            // then a terminator; for i = 4 the row reads 5, the separator and SingleRow(4).
            firstTimesBox.Text = firstTimesBox.Text + (i + 1) + Strings.Get(1873281123) + entry.BestTimes.SingleRow(i) + Strings.Get(1873297164);
        }
        // The total is formatted with 3 as the second argument to Formatter.FormatTime, after the ten
        // rows.
        firstTimesBox.Text += Strings.Get(1873297157) + Formatter.FormatTime(entry.BestTimes.SingleTotal(), 3);
        // Cleared first because the rows below are built by appending to the box's text.
        secondTimesBox.Text = string.Empty;
        // This builds the same ten-row layout as the first table, using MultiRow and MultiTotal in place of
        // SingleRow and SingleTotal.
        for (int j = 0; j <= 9; j++)
        {
            if (j < 9)
            {
                secondTimesBox.Text += Strings.Get(1873295604);
            }
            secondTimesBox.Text = secondTimesBox.Text + (j + 1) + Strings.Get(1873281123) + entry.BestTimes.MultiRow(j) + Strings.Get(1873297164);
        }
        secondTimesBox.Text += Strings.Get(1873297157) + Formatter.FormatTime(entry.BestTimes.MultiTotal(), 3);
    }

    /// <summary>
    /// Components are released only on an explicit dispose, and the finally block makes sure the
    /// base form is disposed even if that release throws.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
}

/// <summary>
/// An immutable bundle of thirteen values; the constructor copies each parameter into the field of
/// the same name with no checks or derived values.
/// </summary>
internal readonly struct ViewMetrics
{
    public readonly double Scale;

    public readonly double OffsetX;

    public readonly double OffsetY;

    public readonly double Width;

    public readonly double Height;

    public readonly double Spacing;

    public readonly double Margin;

    public readonly double Padding;

    public readonly double Stride;

    public readonly double Depth;

    public readonly double Angle;

    public readonly Shape Origin;

    public readonly double Tolerance;

    public ViewMetrics(double scale, double offsetX, double offsetY, double width, double height, double spacing, double margin, double padding, double stride, double depth, double angle, Shape origin, double tolerance)
    {
        Scale = scale;
        OffsetX = offsetX;
        OffsetY = offsetY;
        Width = width;
        Height = height;
        Spacing = spacing;
        Margin = margin;
        Padding = padding;
        Stride = stride;
        Depth = depth;
        Angle = angle;
        Origin = origin;
        Tolerance = tolerance;
    }
}

/// <summary>
/// Record equality compares the runtime type and all instance fields, private ones included, so a
/// TileKey and a SlotKey with the same image, kind and index are never equal.
/// </summary>
internal abstract record EntryKey
{
    /// <summary>
    /// Carries no image, so equality rests on kind and index alone; two EmptyKeys with null kind
    /// and null index are equal.
    /// </summary>
    internal sealed record EmptyKey : EntryKey
    {
        public EmptyKey(LayerKind? kind, int? index)
            : base(kind, index)
        {
        }
    }

    internal sealed record TileKey : EntryKey
    {
        private readonly ImageCacheKey image;

        public TileKey(ImageCacheKey image, LayerKind? kind, int? index)
            : base(kind, index)
        {
            this.image = image;
        }
    }

    internal sealed record SlotKey : EntryKey
    {
        private readonly ImageCacheKey image;

        public SlotKey(ImageCacheKey image, LayerKind? kind, int? index)
            : base(kind, index)
        {
            this.image = image;
        }
    }

    internal sealed record BlockKey : EntryKey
    {
        private readonly ImageCacheKey image;

        public BlockKey(ImageCacheKey image, LayerKind? kind, int? index)
            : base(kind, index)
        {
            this.image = image;
        }
    }

    /// <summary>
    /// Equal only when both images match in the same order, so swapping first and second gives a
    /// different key.
    /// </summary>
    internal sealed record PairKey : EntryKey
    {
        private readonly ImageCacheKey first;

        private readonly ImageCacheKey second;

        public PairKey(ImageCacheKey first, ImageCacheKey second, LayerKind? kind, int? index)
            : base(kind, index)
        {
            this.first = first;
            this.second = second;
        }
    }

    /// <summary>
    /// Either part may be null, and a null kind or index only equals another null in record
    /// comparison.
    /// </summary>
    private readonly LayerKind? kind;

    private readonly int? index;

    protected EntryKey(LayerKind? kind, int? index)
    {
        this.kind = kind;
        this.index = index;
    }
}

/// <summary>
/// As an ArgumentBase it fits a Queue&lt;ArgumentBase&gt; such as Battle's events; Payload stays a
/// public writable field after construction.
/// </summary>
internal sealed class ProjectileEvent : ArgumentBase
{
    public IndexedItem Payload;

    public ProjectileEvent(IndexedItem payload)
    {
        Payload = payload;
    }
}

internal sealed partial class Battle
{
    private IRangeCalculator rangeCalculator;

    private Board board;

    private int step;

    private Bounds position;

    /// <summary>
    /// First in, first out: events are taken in the order they were queued.
    /// </summary>
    private readonly Queue<ArgumentBase> events = new Queue<ArgumentBase>();

    /// <summary>
    /// The square root of 0.2304 is exactly 0.48, so this radius is 0.48.
    /// </summary>
    private readonly double radius = Math.Sqrt(0.2304);

    private readonly Bounds center;

    private readonly Bounds offset = new Bounds(-0.35, 0.13);

    /// <summary>
    /// (0.49, 0.23) has length about 0.541, so normalizing gives about (0.905, 0.425), and the
    /// field holds the perpendicular of that vector.
    /// </summary>
    private readonly Bounds direction = new Bounds(0.49, 0.23).Normalized().Perpendicular();

    private readonly Direction heading = new Direction(0.4);

    private bool finished;

    /// <summary>
    /// All setup, including storing the calculator, is left to Build.
    /// </summary>
    public Battle(List<Region> regions, List<ChartItem> items, IRangeCalculator calculator)
    {
        Build(regions, items, calculator);
    }

    /// <summary>
    /// Only the calculator is set; board stays null, step stays 0 and finished stays false until
    /// something else fills them.
    /// </summary>
    public Battle(IRangeCalculator calculator)
    {
        rangeCalculator = calculator;
    }
}

internal sealed partial class ReportBuilder : IDisposable
{
    internal readonly string FilePath;

    /// <summary>
    /// Keyed by lower-case name; the bitmaps stored here are owned by this builder and released in
    /// Dispose.
    /// </summary>
    internal readonly Dictionary<string, ImageCacheKey> Images = new Dictionary<string, ImageCacheKey>();

    /// <summary>
    /// Per-name settings from the file's record table, keyed by lower-case name; a later record
    /// with the same name overwrites an earlier one.
    /// </summary>
    private readonly Dictionary<string, PageLabel> Records = new Dictionary<string, PageLabel>();

    /// <summary>
    /// Range(0, 19) gives 0 to 18, and SelectMany flattens the names StatusLines yields for each
    /// into one set.
    /// </summary>
    public static readonly HashSet<string> ExcludedNames = new HashSet<string>(Enumerable.Range(0, 19).SelectMany<int, string>(StatusLines));

    /// <summary>
    /// The file is read strictly in sequence: a five-character signature, the image count, an
    /// unused integer, the record count, five record columns, then each image. Any change to that
    /// order misaligns every read that follows.
    /// </summary>
    internal ReportBuilder(string path)
    {
        FileStream fileStream = File.OpenRead(path);
        try
        {
            FilePath = path;
            BinaryReader reader = new BinaryReader(fileStream, Encoding.ASCII);
            // A wrong signature stops loading at once with an exception naming the path.
            if (BinaryHelpers.ReadText(reader, 5) != Strings.Get(1873303228))
            {
                throw new Exception(Strings.Get(1873303216) + path + Strings.Get(1873303260));
            }
            int imageCount = reader.ReadInt32();
            // Read and discarded so the record count comes from the right position.
            reader.ReadInt32();
            int recordCount = reader.ReadInt32();
            List<string> names = new List<string>();
            List<TextureKind> kinds = new List<TextureKind>();
            List<int> masses = new List<int>();
            List<LayerKind> layers = new List<LayerKind>();
            List<TileAnchor> anchors = new List<TileAnchor>();
            // Records are stored column by column: with recordCount 2 the file holds name 0, name
            // 1, then kind 0, kind 1, and so on, so record n is element n of each list.
            for (int i = 0; i < recordCount; i++)
            {
                names.Add(BinaryHelpers.ReadName(reader, 10));
            }
            for (int i = 0; i < recordCount; i++)
            {
                kinds.Add((TextureKind)reader.ReadInt32());
            }
            for (int i = 0; i < recordCount; i++)
            {
                masses.Add(reader.ReadInt32());
            }
            for (int i = 0; i < recordCount; i++)
            {
                layers.Add((LayerKind)reader.ReadInt32());
            }
            for (int i = 0; i < recordCount; i++)
            {
                anchors.Add((TileAnchor)reader.ReadInt32());
            }
            for (int n = 0; n < recordCount; n++)
            {
                // Lower-casing lets image names match records regardless of case.
                string name = names[n].ToLower();
                Records[name] = new PageLabel(new ColorKey(name, kinds[n], layers[n], masses[n]), anchors[n]);
            }
            for (int i = 0; i < imageCount; i++)
            {
                // The stored name loses its extension and case, so an entry named Stone.BMP is
                // looked up as stone.
                string text = Path.GetFileNameWithoutExtension(BinaryHelpers.ReadName(reader, 12)).ToLower();
                // Without a record, only this one name becomes a ground texture; every other image
                // defaults to an unclipped picture with mass 500 and a top-left anchor.
                bool isSpecial = text == Strings.Get(1873303215);
                TextureKind effect = (isSpecial ? TextureKind.Texture : TextureKind.Picture);
                int mass = 500;
                LayerKind surface = isSpecial ? LayerKind.Ground : LayerKind.Unclipped;
                TileAnchor tex = TileAnchor.TopLeft;
                ColorKey key = new ColorKey(text, effect, surface, mass);
                // A matching record replaces the whole default key, but its anchor is used only
                // when its name is not excluded; otherwise the anchor stays TopLeft.
                if (Records.TryGetValue(text, out var value))
                {
                    key = value.Key();
                    if (!ExcludedNames.Contains(value.Name()))
                    {
                        tex = value.Anchor();
                    }
                }
                // Three integers per image are skipped before the bitmap data.
                reader.ReadInt32();
                reader.ReadInt32();
                reader.ReadInt32();
                // The loader reads from the same stream, so it has to consume exactly this image's
                // bytes for the next name read to line up.
                Bitmap image = new BitmapLoader(fileStream).ToBitmap();
                // Textures stay opaque; other images lose the color of the pixel the anchor names,
                // so on a 10 by 8 image BottomRight uses the pixel at (9, 7).
                if (key.Kind != TextureKind.Texture)
                {
                    switch (tex)
                    {
                    case TileAnchor.BottomRight:
                        image.MakeTransparent(image.GetPixel(image.Width - 1, image.Height - 1));
                        break;
                    case TileAnchor.TopRight:
                        image.MakeTransparent(image.GetPixel(image.Width - 1, 0));
                        break;
                    case TileAnchor.BottomLeft:
                        image.MakeTransparent(image.GetPixel(0, image.Height - 1));
                        break;
                    case TileAnchor.NotTransparent:
                        break;
                    case TileAnchor.Palette0:
                        image.MakeTransparent(Color.Black);
                        break;
                    // TopLeft and every value not listed above use the pixel at (0, 0).
                    default:
                        image.MakeTransparent(image.GetPixel(0, 0));
                        break;
                    }
                }
                // Keyed by the key's name, which is the record's name when one matched; a later
                // image with the same name replaces the earlier entry.
                Images[key.Name] = new ImageCacheKey(key, image);
            }
        }
        finally
        {
            if (fileStream != null)
            {
                fileStream.Dispose();
            }
        }
    }

    /// <summary>
    /// Each cached bitmap is disposed, but the entries stay in Images, so it must not be read after
    /// this call.
    /// </summary>
    public void Dispose()
    {
        foreach (ImageCacheKey value in Images.Values)
        {
            value.GetBitmap().Dispose();
        }
    }
}

internal sealed partial class PalettePicker : FormBase
{
    /// <summary>
    /// One item per group, in group order, so index i here matches FileList item i and
    /// selections[i].
    /// </summary>
    private readonly List<FileInfoItem> files;

    /// <summary>
    /// For each file, the sorted indexes of its picked parts.
    /// </summary>
    private readonly int[][] selections;

    private IContainer components;

    internal ListBox PageList;

    internal Label PageLabel;

    internal Label InfoLabel;

    internal RadioButton SingleOption;

    internal RadioButton MultiOption;

    internal GroupBox ModeGroup;

    internal Button ApplyButton;

    internal ListBox FileList;

    internal Label FileLabel;

    internal Label PartLabel;

    internal CheckedListBox PartList;

    internal Label PartCountLabel;

    private Panel panel;

    internal PalettePicker(List<HashGroup<FileInfoItem>> groups)
    {
        InitializeComponent();
        files = groups.Select((HashGroup<FileInfoItem> o) => o.GetValue()).ToList();
        InfoLabel.Text = Strings.Get(1873308814);
        // The info text is taken from the first group only, so groups must not be empty. When IsSpecial
        // is set, FileName must be at least 8 characters long, because the two characters at offset 6
        // are taken.
        if (groups[0].GetValue().IsSpecial)
        {
            InfoLabel.Text = InfoLabel.Text + Strings.Get(1873308828) + groups[0].GetValue().FileName.Substring(6, 2);
        }
        else
        {
            InfoLabel.Text += groups[0].GetValue().FileName;
        }
        foreach (HashGroup<FileInfoItem> item in groups)
        {
            FileList.Items.Add(Path.GetFileName(item.GetValue().GetPath()));
        }
        // Resizing a null array creates one with a slot per file, and each slot then becomes an
        // empty array, so every file starts with no parts picked.
        Array.Resize(ref selections, groups.Count);
        for (int i = 0; i < groups.Count; i++)
        {
            Array.Resize(ref selections[i], 0);
        }
        // The list starts on the first file, which needs at least one group.
        FileList.SelectedIndex = 0;
    }

    /// <summary>
    /// The selected replay's players, each by its time, checked as picked for that replay.
    /// </summary>
    private void ShowParts(object sender, EventArgs e)
    {
        // Kept before the list is cleared and refilled.
        int[] picked = selections[FileList.SelectedIndex];
        PartList.Items.Clear();
        // One item per block, showing its time formatted with 3 as the second argument, checked
        // when its index is among the picks.
        for (int i = 0; i < files[FileList.SelectedIndex].Blocks.Count; i++)
        {
            PartList.Items.Add(Formatter.FormatTime(files[FileList.SelectedIndex].Blocks[i].Time, 3), picked.Contains(i));
        }
        // Filling the list may raise ItemCheck; the picks stay as they were.
        selections[FileList.SelectedIndex] = picked;
        PartCountLabel.Text = PartList.Items.Count.ToString();
    }

    /// <summary>
    /// Keeps the picked players of the selected replay; the check changes after this event.
    /// </summary>
    private void PickPart(object sender, ItemCheckEventArgs e)
    {
        // CheckedIndices still holds the old state here, so the changing index is removed and
        // added back only if it becomes checked: with {0, 2} checked, unchecking 2 gives {0}, and
        // checking 1 gives {0, 1, 2}.
        selections[FileList.SelectedIndex] = PartList.CheckedIndices.Cast<int>().Where(i => i != e.Index)
            .Concat(e.NewValue == CheckState.Checked ? new[] { e.Index } : new int[0]).OrderBy(i => i).ToArray();
    }

    /// <summary>
    /// As in the results form, components are released only on an explicit dispose, and the base
    /// form is always disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }
}
