/*
 * Tests that window size and start path written by AppSettings.SaveAsync come back through
 * AppSettings.Load, and that a missing or truncated settings file yields defaults. Each test first
 * points XDG_CONFIG_HOME at a new empty temp folder. It then finds the written file by searching
 * that folder, so the order is: redirect, save, locate, edit, load.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public class SettingsTests
{
    /// <summary>
    /// Sets the environment variable for the whole process, so it stays in effect for later tests
    /// until another call replaces it.
    /// </summary>
    internal static string UseFreshSettingsFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        return folder;
    }

    /// <summary>
    /// Single throws unless the folder tree holds exactly one file, so the test fails if the save
    /// wrote nothing or wrote several files.
    /// </summary>
    private static string SettingsFile(string folder) => Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Single();

    [Fact]
    public async Task SavedWindowSizeAndStartPathLoadBack()
    {
        string folder = UseFreshSettingsFolder();
        var saved = new AppSettings();
        saved.levelEditor.WindowSize = new Size(640, 480);
        saved.levelEditor.StartPath = "/levels/first.lev";
        await saved.SaveAsync();

        // Colours are written in the hidden format, which cannot be read back: drop them.
        string file = SettingsFile(folder);
        JsonNode root = JsonNode.Parse(File.ReadAllText(file));
        // Removes every string value that parses as a long, at any depth of nested objects; values
        // inside arrays are not visited, because an array is not a JsonObject.
        void DropColours(JsonNode node)
        {
            if (node is not JsonObject obj) return;
            // ToList takes a copy of the pairs, so entries can be removed inside the loop.
            foreach (var pair in obj.ToList())
            {
                if (pair.Value is JsonValue value && value.TryGetValue(out string text) && long.TryParse(text, out _)) obj.Remove(pair.Key);
                else DropColours(pair.Value);
            }
        }
        DropColours(root);
        File.WriteAllText(file, root.ToJsonString());

        AppSettings loaded = AppSettings.Load();
        Assert.Equal(new Size(640, 480), loaded.levelEditor.WindowSize);
        Assert.Equal("/levels/first.lev", loaded.levelEditor.StartPath);
    }

    [Fact]
    public async Task MissingOrUnreadableFileGivesDefaults()
    {
        string folder = UseFreshSettingsFolder();
        Assert.Null(AppSettings.Load().levelEditor.StartPath);

        var saved = new AppSettings();
        saved.levelEditor.StartPath = "/levels/first.lev";
        await saved.SaveAsync();
        // Truncated JSON replaces the saved file; Load is expected to give defaults, including an
        // 800x600 window, rather than throw.
        File.WriteAllText(SettingsFile(folder), "{ \"LevelEditor\": ");
        AppSettings loaded = AppSettings.Load();
        Assert.Null(loaded.levelEditor.StartPath);
        Assert.Equal(new Size(800, 600), loaded.levelEditor.WindowSize);
    }
}
