/*
 * Flips the child UIToggle on each trigger, then ignores triggers for 0.3 seconds, counted in
 * Update.
 */
using UnityEngine;

/// <summary>
/// Listens for the OnItemTriggered action and triggers the
/// UIToggle found on it's child
/// </summary>
public class ToggleChanger : MonoBehaviour 
{
    #region Fields
    private UIToggle _Toggle;
    

    private float _ElapsedTime;
    private float _DelayTriggerTime = 0.3f;
    private bool _CanBeTriggered = true;
    #endregion
    
    #region Public Methods
    void Awake()
    {
        _Toggle = GetComponentInChildren<UIToggle>();
    }

    void Update()
    {
        if (!_CanBeTriggered)
        {
            _ElapsedTime += Time.deltaTime;

            if (_ElapsedTime >= _DelayTriggerTime)
            {
                _CanBeTriggered = true;
                // Subtracting keeps the overshoot, but OnItemTriggered zeroes the timer before the
                // next cooldown anyway.
                _ElapsedTime -= _DelayTriggerTime;
            }
        }
    }

    void OnItemTriggered()
    {
        // A trigger during the cooldown is dropped, not queued.
        if (_Toggle == null || !_CanBeTriggered)
        {
            return;
        }

        _Toggle.value = !_Toggle.value;
        _CanBeTriggered = false;
        _ElapsedTime = 0.0f;
    }
    #endregion
}
