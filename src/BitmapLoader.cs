/*
 * Decodes an image with 8 bits per pixel and run-length coding from a stream into an array of
 * opaque ARGB pixels. The constructor reads a 128-byte header and checks the sizes. It then
 * decodes each row, reads the 256-colour palette that follows one skipped byte, and maps each
 * pixel through it. Only version 5 is accepted. ToBitmap copies the finished pixels into a 32-bit
 * ARGB Bitmap.
 */
using System;
using System.IO;

internal sealed partial class BitmapLoader
{
    /// <summary>
    /// The largest length the runtime allows for a byte array; both buffers are checked against it
    /// before they are made.
    /// </summary>
    private const long MaxArrayLength = 0x7FFFFFC7;
    private readonly byte bitsPerPixel;
    private readonly short bytesPerLine;
    private readonly byte encoding;
    private readonly short horizontalDpi;
    private readonly int height;
    private readonly int horizontalScreenSize;
    private readonly byte manufacturer;
    private readonly byte planes;
    private readonly short paletteInfo;
    private readonly int[] pixels;
    private readonly short verticalDpi;
    private readonly byte version;
    private readonly int verticalScreenSize;
    private readonly int width;
    private readonly short xMax;
    private readonly short xMin;
    private readonly short yMax;
    private readonly short yMin;
    private readonly byte[] egaPalette = new byte[48];

    internal BitmapLoader(Stream stream)
    {
        var reader = new BinaryReader(stream);
        manufacturer = reader.ReadByte();
        version = reader.ReadByte();
        encoding = reader.ReadByte();
        bitsPerPixel = reader.ReadByte();
        xMin = reader.ReadInt16();
        yMin = reader.ReadInt16();
        xMax = reader.ReadInt16();
        yMax = reader.ReadInt16();
        horizontalDpi = reader.ReadInt16();
        verticalDpi = reader.ReadInt16();
        reader.Read(GetEgaPalette(), 0, 48);
        // One byte between the 48 palette bytes and the plane count is read and dropped.
        reader.ReadByte();
        planes = reader.ReadByte();
        bytesPerLine = reader.ReadInt16();
        paletteInfo = reader.ReadInt16();
        horizontalScreenSize = reader.ReadInt16();
        verticalScreenSize = reader.ReadInt16();
        // Skips the rest of the header: the fields read so far total 74 bytes, and 74 plus 54
        // gives 128, so the stream now stands at the image data.
        reader.BaseStream.Seek(54L, SeekOrigin.Current);
        // The bounds are inclusive; for example, xMin 0 and xMax 319 give a width of 320.
        width = GetXMax() - GetXMin() + 1;
        height = GetYMax() - GetYMin() + 1;

        // Width must not exceed bytesPerLine, because each pixel is later read from within the
        // first bytesPerLine bytes of its row.
        if (GetWidth() <= 0 || GetHeight() <= 0 || GetPlanes() <= 0 || GetBytesPerLine() <= 0 ||
            GetWidth() > GetBytesPerLine())
        {
            throw new InvalidDataException();
        }

        // One decoded row covers every plane; for example, 1 plane of 320 bytes over 200 rows
        // gives 64000 bytes.
        int lineLength = GetPlanes() * GetBytesPerLine();
        long dataLength = (long)lineLength * GetHeight();
        // Both the decoded buffer and the pixel array must fit within MaxArrayLength; long
        // arithmetic keeps the products from overflowing int.
        if (dataLength > MaxArrayLength || (long)GetWidth() * GetHeight() > MaxArrayLength)
        {
            throw new InvalidDataException();
        }

        byte[] data = new byte[dataLength];
        int position = 0;
        for (int row = 0; row < GetHeight(); row++)
        {
            int decoded = 0;
            while (decoded != lineLength)
            {
                byte value = reader.ReadByte();
                // A byte with both top bits set marks a run. Its low six bits are the count and
                // the next byte is the value, so 0xC3 0x07 writes three 7s. A count of 0 writes
                // nothing but still uses up the value byte.
                if (value >= 192)
                {
                    int runLength = value & 63;
                    // A run may not cross into the next row; this also keeps position inside data.
                    if (runLength > lineLength - decoded)
                    {
                        throw new InvalidDataException();
                    }

                    value = reader.ReadByte();
                    for (int i = 0; i < runLength; i++)
                    {
                        data[position++] = value;
                    }
                    decoded += runLength;
                }
                else
                {
                    data[position++] = value;
                    decoded++;
                }
            }
        }

        reader.ReadByte();
        // The version is checked only after the image data has been decoded, so a file with
        // another version is read that far before it fails.
        if (GetVersion() != 5)
        {
            throw new Exception(Strings.Get(1873302598));
        }

        int[] palette = new int[256];
        pixels = new int[GetWidth() * GetHeight()];
        for (int i = 0; i < 256; i++)
        {
            int red = reader.ReadByte();
            int green = reader.ReadByte();
            int blue = reader.ReadByte();
            // Packs the colour as opaque 0xAARRGGBB; for example, red 255, green 128, blue 0 gives
            // 0xFFFF8000.
            palette[i] = unchecked((int)0xFF000000) + (red << 16) + (green << 8) + blue;
        }

        for (int y = 0; y < GetHeight(); y++)
        {
            for (int x = 0; x < GetWidth(); x++)
            {
                // Rows are stepped by bytesPerLine, so any padding at a row's end is passed over,
                // and only the first plane's bytes become pixels.
                GetPixels()[y * GetWidth() + x] = palette[data[y * GetBytesPerLine() + x]];
            }
        }
    }

    internal byte GetVersion() => version;

    internal int GetWidth() => width;

    internal int GetHeight() => height;

    internal byte GetPlanes() => planes;

    internal short GetBytesPerLine() => bytesPerLine;

    internal short GetXMin() => xMin;

    internal short GetXMax() => xMax;

    internal short GetYMin() => yMin;

    internal short GetYMax() => yMax;

    internal byte[] GetEgaPalette() => egaPalette;

    internal int[] GetPixels() => pixels;

    /// <summary>
    /// The picture as 32-bit ARGB; Mono's MakeTransparent works only on that format.
    /// </summary>
    internal Bitmap ToBitmap()
    {
        var bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        var data = bitmap.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
        // The pixels are copied as one block from Scan0; this works because rows in 32 bits per
        // pixel have no padding, so each row takes exactly width times 4 bytes.
        System.Runtime.InteropServices.Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
        // The bits must be unlocked before the bitmap is drawn or handed on.
        bitmap.UnlockBits(data);
        return bitmap;
    }
}
