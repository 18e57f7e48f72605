/// <summary>
/// Names the states a bomb can be in, Spawning through Exploding.
/// </summary>
public enum BombState
{
    Spawning,
    Active,
    Primed,
    Exploding
}
