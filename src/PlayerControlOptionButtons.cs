/// <summary>
/// Button options for a player control: Idle, the zero default, or Propel.
/// </summary>
public enum PlayerControlOptionButtons
{
    Idle,
    Propel
}
