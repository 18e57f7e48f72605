using System;

/// <summary>
/// Rules of one challenge type: Initialize once per run, then CheckGameConditions every frame
/// until the rules call onFinished, which they do exactly once.
/// </summary>
public interface IChallengeMatchType
{
    void Initialize(Action onFinished);
    void CheckGameConditions();
}
