/// <summary>
/// Holds an on/off flag, true by default, and three texts that start empty. Only the flag is
/// exposed, as Enabled.
/// </summary>
internal sealed class TextSettings
{
    private bool isEnabled = true;

    private string firstText = string.Empty;

    private string secondText = string.Empty;

    private string thirdText = string.Empty;

    public TextSettings()
    {
    }

    public bool Enabled { get => isEnabled; set => isEnabled = value; }
}
