/// <summary>
/// A ScanSettings with no added members; AppSettings saves it as the LevelManager section.
/// </summary>
internal sealed class LevelManagerSettings : ScanSettings
{
}
