/// <summary>
/// Volume channels, Music or SFX, with Music as the zero default.
/// </summary>
public enum VolumeItemType
{
    Music,
    SFX
}
