/// <summary>
/// Adds two flags and two texts, read from Strings on construction, to ScanSettings. Only isVisible
/// is exposed, as ShowHidden.
/// </summary>
internal sealed class ReplayManagerSettings : ScanSettings
{
    private bool isEnabled;

    private bool isVisible;

    private string primaryText = Strings.Get(1873306094);

    private string secondaryText = Strings.Get(1873306098);

    public ReplayManagerSettings()
    {
    }

    public bool ShowHidden { get => isVisible; set => isVisible = value; }
}
