internal sealed partial class FileInfoItem
{
    public readonly bool HasRange;

    public readonly bool HasSecondaryBlock;

    public readonly string FileName;

    public readonly double MaxDuration;

    public readonly bool IsMismatch;

    internal readonly bool IsLegacyFormat;

    private readonly int levelNumber;

    internal readonly bool IsSpecial;

    internal readonly string FoundPath;

    private readonly int levelId;

    /// <summary>
    /// Holds one block, or two when the header flag says a second one follows. First and Second
    /// index into this list.
    /// </summary>
    internal readonly System.Collections.Generic.List<CellResult> Blocks = new System.Collections.Generic.List<CellResult>(2);

    private readonly string path;

    /// <summary>
    /// Reads the header in a fixed order: block size, magic value 131, second-block flag, one
    /// skipped int, level id, a 12-byte name and another skipped int, and then the first block.
    /// After the read, it works out HasRange and MaxDuration. For names that are not internal, it
    /// then looks up the level file.
    /// </summary>
    private FileInfoItem(string path)
    {
        this.path = path;
        using (System.IO.FileStream stream = System.IO.File.OpenRead(path))
        {
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            try
            {
                int size = reader.ReadInt32();
                int magic = reader.ReadInt32();
                // Any other value ends the read with ReplayReadException, naming the value and the
                // path.
                if (magic != 131)
                {
                    throw new ReplayReadException($"{Strings.Get(1873307691)}{magic}{Strings.Get(1873307724)}{path}");
                }
                HasSecondaryBlock = reader.ReadInt32() == 1;
                reader.ReadInt32();
                levelId = reader.ReadInt32();
                FileName = BinaryHelpers.ReadName(reader, 12);
                reader.ReadInt32();
                IsSpecial = Entry.IsInternalName(FileName);
                Blocks.Add(new CellResult(reader, size));
                if (HasSecondaryBlock)
                {
                    size = reader.ReadInt32();
                    // Between the second size and the second block, 32 bytes are skipped.
                    reader.BaseStream.Seek(32L, System.IO.SeekOrigin.Current);
                    Blocks.Add(new CellResult(reader, size));
                }
            }
            catch (System.IO.EndOfStreamException)
            {
                // A header that ends early surfaces as ReplayReadException with the path instead of
                // EndOfStreamException.
                throw new ReplayReadException(Strings.Get(1873307733) + path);
            }
        }

        // The order of these tests matters, because the first match decides MaxDuration. If none
        // match, MaxDuration is the larger Time and HasRange stays false.
        if (HasSecondaryBlock)
        {
            if (!First().IsFinished())
            {
                if (First().IsFinished() && Second().IsUnfinished())
                {
                    HasRange = true;
                    MaxDuration = First().Time;
                }
                else if (Second().IsFinished() && First().IsUnfinished())
                {
                    HasRange = true;
                    MaxDuration = Second().Time;
                }
                else if (Second().IsFinished())
                {
                    HasRange = true;
                    MaxDuration = Second().Time;
                }
                else
                {
                    // Reached only when neither block is finished. For Times of 12.5 and 40, this
                    // gives 40.
                    MaxDuration = System.Math.Max(First().Time, Second().Time);
                }
            }
            else
            {
                // A finished first block decides on its own, whatever the second block holds.
                MaxDuration = First().Time;
                HasRange = true;
            }
        }
        else
        {
            // With one block, MaxDuration is that block's Time whether or not it finished.
            HasRange = First().IsFinished();
            MaxDuration = First().Time;
        }

        // Special names take the level number from characters 6 and 7 (IsInternalName makes sure they are
        // digits) and skip the level lookup.
        if (IsSpecial)
        {
            IsMismatch = false;
            IsLegacyFormat = false;
            levelNumber = int.Parse(FileName.Substring(6, 2));
            return;
        }

        // For names that are not internal, levelNumber stays −1, so GetInternalLevel asks for
        // element −2 and gets null.
        levelNumber = -1;
        // The first file whose name matches decides and ends the search. With no match, FoundPath
        // stays null and IsMismatch and IsLegacyFormat both stay false.
        foreach (string file in AppState.LevelFiles())
        {
            if (Formatter.SameName(System.IO.Path.GetFileName(file), FileName))
            {
                FoundPath = file;
                // A level file that ends early surfaces as ReplayReadException too.
                try
                {
                    using (System.IO.FileStream levelStream = System.IO.File.OpenRead(file))
                    using (System.IO.BinaryReader levelReader = new System.IO.BinaryReader(levelStream))
                    {
                        // The seek comes before the length test. An empty file therefore skips
                        // every check and counts as matching, while a file of one to three bytes
                        // fails on ReadByte and becomes ReplayReadException.
                        levelStream.Seek(3L, System.IO.SeekOrigin.Begin);
                        if (levelStream.Length > 0L)
                        {
                            // Byte 3 picks the layout: the value 49 places the level id at offset
                            // 7. Any other value places it at offset 5 and marks the file as
                            // legacy.
                            if (levelReader.ReadByte() == 49)
                            {
                                IsLegacyFormat = false;
                                levelStream.Seek(7L, System.IO.SeekOrigin.Begin);
                            }
                            else
                            {
                                IsLegacyFormat = true;
                                levelStream.Seek(5L, System.IO.SeekOrigin.Begin);
                            }
                            // A level id that differs from the replay's id sets IsMismatch. Equal
                            // ids leave it false.
                            if (levelReader.ReadInt32() != levelId)
                            {
                                IsMismatch = true;
                                return;
                            }
                        }
                    }
                }
                catch (System.IO.EndOfStreamException)
                {
                    throw new ReplayReadException(Strings.Get(1873307733) + file);
                }
                return;
            }
        }
    }

    internal static FileInfoItem FromFile(string path) => new FileInfoItem(path);

    /// <summary>
    /// The internal level, from the list of internal levels; null when that list lacks it, as a
    /// missing level file reads.
    /// </summary>
    internal Entry GetInternalLevel() => AppState.entries.ElementAtOrDefault(levelNumber - 1);

    /// <summary>
    /// Internal levels count as present without any file. Otherwise File.Exists gives false for a
    /// null FoundPath, so a replay with no matching level file reads as missing.
    /// </summary>
    internal bool Exists() => IsSpecial || System.IO.File.Exists(FoundPath);

    /// <summary>
    /// The replay's own path.
    /// </summary>
    internal string GetPath() => path;

    private CellResult First() => Blocks[0];

    /// <summary>
    /// Second is called only when HasSecondaryBlock is true, which is the only case with two
    /// blocks.
    /// </summary>
    private CellResult Second() => Blocks[1];
}
