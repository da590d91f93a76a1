/*
 * Holds the application's settings as five named sections and saves them as indented JSON.
 * SaveAsync writes the whole object to one file in the directory from GetSettingsDirectory,
 * replacing any file already there. The file name is built once from a prefix, the value of
 * AppState.cutoffDate formatted with a format string, and a suffix. The serializer options add
 * converters for colours, fonts and points, which appear in the sections.
 */
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

internal sealed partial class AppSettings
{
    /// <summary>
    /// System.Text.Json skips public fields unless told otherwise, so each section needs
    /// JsonInclude; JsonPropertyName sets its key in the file.
    /// </summary>
    [JsonPropertyName("General")]
    [JsonInclude]
    public GeneralSettings general = new GeneralSettings();

    [JsonPropertyName("LevelEditor")]
    [JsonInclude]
    public LevelEditorSettings levelEditor = new LevelEditorSettings();

    [JsonPropertyName("ReplayManager")]
    [JsonInclude]
    public ReplayManagerSettings replayManager = new ReplayManagerSettings();

    [JsonPropertyName("LevelManager")]
    [JsonInclude]
    public LevelManagerSettings levelManager = new LevelManagerSettings();

    [JsonPropertyName("ReplayViewer")]
    [JsonInclude]
    public LayoutSettings replayViewer = new LayoutSettings();

    /// <summary>
    /// Static readonly, so the name is fixed when the type is first used and stays the same for the
    /// rest of the process.
    /// </summary>
    private static readonly string fileName = string.Concat(
        Strings.Get(1873315804),
        AppState.cutoffDate.ToString(Strings.Get(1873315789)),
        Strings.Get(1873315812));

    private static readonly JsonSerializerOptions serializerOptions = new JsonSerializerOptions
    {
        WriteIndented = true,
        IgnoreReadOnlyProperties = true,
        Converters = { new ColorJsonConverter(), new FontJsonConverter(), new PointJsonConverter() }
    };

    public async Task SaveAsync()
    {
        // FileMode.Create truncates an existing file, so a shorter save leaves no old bytes at the
        // end.
        using (var stream = new FileStream(Path.Combine(GetSettingsDirectory(), fileName), FileMode.Create))
        {
            await JsonSerializer.SerializeAsync(stream, this, serializerOptions);
        }
    }
}
