using UnityEngine;

/// <summary>
/// Hold-to-confirm: a button counts once it has been held for the delay, in real time so that a
/// paused game (time scale 0) still counts. It fires once per hold; the button must be released
/// before it can fire again.
/// </summary>
public class DelayedButtonPress
{
	private float _Delay;
	private float _PressStartTime;
	private bool _IsHeld;
	private bool _HasFired;

	public DelayedButtonPress(float delay)
	{
		_Delay = delay;
	}

	/// <summary>
	/// delayValue is how far the hold has come, 0 to 1 (0.3 s of a 0.6 s delay gives 0.5); it is 0
	/// while the button is up and after the press has fired.
	/// </summary>
	public bool CheckPress(bool isButtonDown, out float delayValue)
	{
		delayValue = 0f;
		if (!isButtonDown)
		{
			_IsHeld = false;
			_HasFired = false;
			return false;
		}

		if (!_IsHeld)
		{
			_IsHeld = true;
			_PressStartTime = Time.realtimeSinceStartup;
		}

		if (_HasFired)
		{
			return false;
		}

		float heldTime = Time.realtimeSinceStartup - _PressStartTime;
		if (heldTime >= _Delay)
		{
			_HasFired = true;
			return true;
		}

		delayValue = heldTime / _Delay;
		return false;
	}
}
