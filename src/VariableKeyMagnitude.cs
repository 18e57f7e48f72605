/*
 * Ramps a turn magnitude while input is held. StartIncrease adds deltaTime times four per call up
 * to one, and ResetMagnitude restarts it at one half.
 */
using UnityEngine;

public class VariableKeyMagnitude
{
  private const float initialTurnValue = 0.5f;
  private const float maxTurnValue = 1f;
  
  /// <summary>
  /// Starts at zero until ResetMagnitude is first called.
  /// </summary>
  private float variableTurnValue;
  private float increaseMultiplier = 4f;
  
  public VariableKeyMagnitude()
  {
  }
  
  public float StartIncrease()
  {
    // The cap is checked before adding, so the value can pass one: 0.98 plus a 60 fps step of
    // about 0.067 gives about 1.05.
    if (variableTurnValue < maxTurnValue)
    {
      variableTurnValue += Time.deltaTime * increaseMultiplier;
    }

    return variableTurnValue;
  }

  public void ResetMagnitude()
  {
    variableTurnValue = initialTurnValue;
  }
}
