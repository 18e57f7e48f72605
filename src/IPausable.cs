/// <summary>
/// OnPause receives true on pausing and false on resuming.
/// </summary>
public interface IPausable
{
    void OnPause(bool isPaused);
}
