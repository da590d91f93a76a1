using System;
using System.Net.Http;
using System.Text.Json;

internal static class UpdateChecker
{
    /// <summary>
    /// async void: failures other than the caught ones escape to the synchronization context.
    /// Network and format errors are ignored silently.
    /// </summary>
    internal static async void CheckForUpdates()
    {
        using var client = new HttpClient();
        client.DefaultRequestHeaders.Add(Strings.Get(1873320572), Strings.Get(1873320589));
        try
        {
            var info = JsonSerializer.Deserialize<ReleaseNote>(await client.GetStreamAsync(Strings.Get(1873320666)));
            // The dialog appears only when the published date is later than AppState.cutoffDate.
            if (info != null && info.Date > AppState.cutoffDate)
                using (var form = new UpdateForm(info))
                    form.ShowDialog();
        }
        catch (HttpRequestException)
        {
        }
        catch (FormatException)
        {
        }
        // A request URI that is not absolute, a reply that is not the expected JSON, and a timeout.
        catch (Exception e) when (e is InvalidOperationException || e is JsonException || e is System.Threading.Tasks.TaskCanceledException)
        {
        }
    }
}
