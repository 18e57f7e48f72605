/// <summary>
/// Values are QualitySettings.vSyncCount values.
/// </summary>
public enum VSyncCount
{
    DontSync = 0,
    EveryVBlank = 1,
    EverySecondVBlank = 2
}
