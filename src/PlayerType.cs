/// <summary>
/// PlayerReadyUp sets Computer for AI slots and Human for joined or freed slots.
/// </summary>
public enum PlayerType
{
    Human,
    Computer
}
