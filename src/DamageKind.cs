/// <summary>
/// Kinds of damage; LASER is the only one and the default.
/// </summary>
public enum DamageKind
{
    LASER
}
