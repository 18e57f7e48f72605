/// <summary>
/// Values equal the player count the layout is for.
/// </summary>
public enum DummyPlayerLayoutType
{
    None = 0,
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Five = 5
}
