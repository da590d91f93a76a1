/*
 * Defines the settings groups the program keeps between runs and reads them back from a JSON file
 * in the per-user application data folder. GeneralSettings holds the folders and display options
 * shared by all windows, and LevelEditorSettings holds the editor's window size and state plus its
 * playback and rendering groups. ScanSettings is a folder-scanning group that also keeps a list of
 * message sinks to tell when it changes. FontJsonConverter and PointJsonConverter each store a
 * value as a single string. Several properties are read-only aliases of another member, so a
 * change through one name is seen through the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// Folders and options shared by all windows.
/// </summary>
internal sealed class GeneralSettings
{
    /// <summary>
    /// The levels folder.
    /// </summary>
    public string DefaultPath { get; set; } = Environment.CurrentDirectory;

    /// <summary>
    /// The replays folder.
    /// </summary>
    public string DefaultFolder { get; set; } = Environment.CurrentDirectory;

    /// <summary>
    /// Read-only alias of DefaultFolder, so scanning starts in the replays folder; this name cannot
    /// be set on its own.
    /// </summary>
    public string ScanFolder => DefaultFolder;

    public string ExcludePatterns { get; set; } = string.Empty;

    public bool ConfirmDelete { get; set; } = true;

    public string ThreadCount { get; set; } = string.Empty;

    public int Timeout { get; set; }

    public bool ShowSizes { get; set; }

    public bool ShowDates { get; set; }

    public bool ShowGrid { get; set; }

    public bool ShowIcons { get; set; }

    public string FontName { get; set; } = string.Empty;

    public string ExtraPath { get; set; } = string.Empty;

    public string ExtraText { get; set; } = string.Empty;

    public bool Highlight { get; set; }

    public Color PanelColor { get; set; } = Color.Black;

    public Color HighlightColor { get; set; } = Color.Red;

    public Color PreviewColor { get; set; } = Color.White;

    public bool AutoSave { get; set; }

    public TextSettings ListLayout { get; set; } = new TextSettings();

    public bool RememberSize { get; set; } = true;

    public bool StartMaximized { get; set; }
}

internal sealed class LevelEditorSettings
{
    /// <summary>
    /// The level open when the editor last closed; null opens a new level.
    /// </summary>
    public string StartPath { get; set; }

    public Size WindowSize { get; set; } = new Size(800, 600);

    public FormWindowState WindowState { get; set; }

    public KeyboardSettings PlaybackSettings { get; set; } = new KeyboardSettings();

    public RenderSettings RenderingSettings { get; set; } = new RenderSettings();
}

/// <summary>
/// How a manager scans its folder. Open managers register here and are told of changes.
/// </summary>
internal class ScanSettings
{
    /// <summary>
    /// Sinks are kept in the order they registered, and one registered twice is notified twice.
    /// </summary>
    private readonly List<IMessageSink> listeners = new List<IMessageSink>();

    public bool FollowLinks { get; set; }

    public bool IgnoreCase { get; set; } = true;

    public bool ShowTooltips { get; set; } = true;

    /// <summary>
    /// Alias of ShowTooltips that differs only in letter case; both names read the same value.
    /// </summary>
    public bool ShowToolTips => ShowTooltips;

    public SearchOption SubfolderOption { get; set; }

    public SearchOption FolderOption { get; set; }

    /// <summary>
    /// Alias of FolderOption, not of SubfolderOption.
    /// </summary>
    public SearchOption SearchOption => FolderOption;

    public void Register(IMessageSink sink)
    {
        listeners.Add(sink);
    }

    public void AddListener(IMessageSink sink) => Register(sink);

    /// <summary>
    /// Tells each registered window that the settings changed.
    /// </summary>
    public void Notify()
    {
        foreach (IMessageSink sink in listeners)
        {
            // The message argument is always null, so a sink learns only that something changed,
            // not what changed.
            sink.Notify(null);
        }
    }
}

internal sealed class SettingsStore { }

internal sealed class FontJsonConverter : JsonConverter<Font>
{
    private static readonly FontConverter converter = new FontConverter();

    public override Font Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Font text uses FontConverter's invariant format, so a file read back under other culture
        // settings gives the same font.
        return (Font)converter.ConvertFromInvariantString(reader.GetString());
    }

    public override void Write(Utf8JsonWriter writer, Font value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(converter.ConvertToInvariantString(value));
    }
}

internal sealed class PointJsonConverter : JsonConverter<Point>
{
    public override Point Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // A point is stored as "X,Y": Point(12, -3) is written as "12,-3" and split back at the
        // comma into 12 and -3.
        string[] parts = reader.GetString().Split(',');
        return new Point(int.Parse(parts[0]), int.Parse(parts[1]));
    }

    public override void Write(Utf8JsonWriter writer, Point value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.X + "," + value.Y);
    }
}

internal sealed partial class AppSettings
{
    /// <summary>
    /// General, Folders and Paths return the same GeneralSettings object, and JsonIgnore keeps
    /// these aliases out of the file.
    /// </summary>
    [JsonIgnore]
    public GeneralSettings General => general;

    [JsonIgnore]
    public GeneralSettings Folders => general;

    [JsonIgnore]
    public GeneralSettings Paths => general;

    [JsonIgnore]
    public ReplayManagerSettings Settings => replayManager;

    [JsonIgnore]
    public ReplayManagerSettings Browse => replayManager;

    [JsonIgnore]
    public LevelManagerSettings Search => levelManager;

    [JsonIgnore]
    public LayoutSettings Viewer => replayViewer;

    /// <summary>
    /// Reads the settings file; a missing or unreadable file gives the defaults.
    /// </summary>
    public static AppSettings Load()
    {
        // Only the exception types listed in the filter give defaults: IOException covers a
        // missing file or folder, and JsonException covers malformed JSON. Any other exception,
        // such as UnauthorizedAccessException, reaches the caller.
        try
        {
            using (var stream = File.OpenRead(Path.Combine(GetSettingsDirectory(), fileName)))
            {
                // A file that holds only the JSON literal null deserializes to null, which also
                // gives the defaults.
                return JsonSerializer.Deserialize<AppSettings>(stream, serializerOptions) ?? new AppSettings();
            }
        }
        catch (Exception e) when (e is IOException || e is JsonException || e is ArgumentException || e is FormatException)
        {
            return new AppSettings();
        }
    }

    /// <summary>
    /// The per-user settings folder, created if missing.
    /// </summary>
    private static string GetSettingsDirectory()
    {
        // Directory.CreateDirectory returns the folder that is already there, so no existence
        // check is needed first; this means Load creates the folder even when it only reads.
        return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.ProductName)).FullName;
    }
}
