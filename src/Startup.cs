using System;
using System.Threading.Tasks;

internal static partial class Startup
{
    private static WindowContext context;

    /// <summary>
    /// Opens a level in the editor, a replay in the viewer, or a new level when no file is given.
    /// The program ends when its last window closes, and then the settings are written.
    /// </summary>
    [STAThread]
    private static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        AppState.session = AppSettings.Load();
        if (args.Length == 0)
        {
            ShowWindow(new MainForm());
        }
        else
        {
            // A file that does not read as a replay is opened as a level.
            FileInfoItem replay = null;
            try
            {
                replay = FileInfoItem.FromFile(args[0]);
            }
            catch (ReplayReadException)
            {
            }
            if (replay != null)
            {
                ShowForm(new HashGroup<FileInfoItem>(new SelectionOptions(args[0]), replay));
            }
            else
            {
                ShowWindow(new MainForm(args[0]));
            }
        }
        UpdateChecker.CheckForUpdates();
        Application.Run(Windows());
        Task.Run(() => AppState.session.SaveAsync()).Wait();
    }

    internal static void ShowWindow(Form form)
    {
        form.Show();
        Windows().Register(form);
    }

    internal static WindowContext Windows() => context ??= new WindowContext();
}

/// <summary>
/// Keeps the program running while any of its registered windows is open.
/// </summary>
internal sealed class WindowContext : ApplicationContext
{
    private int openWindows;

    internal void Register(Form form)
    {
        openWindows++;
        form.FormClosed += (sender, e) =>
        {
            if (--openWindows == 0)
            {
                ExitThread();
            }
        };
    }
}
