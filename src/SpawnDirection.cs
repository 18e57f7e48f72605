/// <summary>
/// Spawn directions; Custom comes after the three fixed ones, as value three.
/// </summary>
public enum SpawnDirection
{
    Left,
    Right,
    Down,
    Custom
}
