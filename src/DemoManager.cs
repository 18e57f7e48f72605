/// <summary>
/// Build flavour gate: items carry the versions they are allowed in, and this build is the full
/// version.
/// </summary>
public static class DemoManager
{
    private static VersionType _GameVersionType = VersionType.Full;

    public static VersionType GameVersionType
    {
        get { return _GameVersionType; }
    }

    /// <summary>
    /// True when the current version is among the allowed flags, e.g. Full | Kiosk allows the full
    /// build but not the demo.
    /// </summary>
    public static bool IsItemAllowedInCurrentGameType(VersionType allowedVersions)
    {
        return (allowedVersions & _GameVersionType) == _GameVersionType;
    }
}
