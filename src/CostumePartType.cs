/// <summary>
/// Slot a costume part fills; Skin is the default value.
/// </summary>
public enum CostumePartType
{
    Skin,
    Head,
    Body,
    Rider
}
