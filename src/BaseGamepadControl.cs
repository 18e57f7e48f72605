using UnityEngine;

/// <summary>
/// Stick handling shared by the gamepad controls: the dead zone, and the signs that
/// PlayerMoveController and the menus expect.
/// </summary>
public abstract class BaseGamepadControl
{
	/// <summary>
	/// Axis readings inside this band, either way, count as no input.
	/// </summary>
	protected const float AxisDeadZone = 0.2f;

	/// <summary>
	/// A push to the left (negative axis) turns left. TurnHead takes left turns as positive, so a
	/// reading of -0.6 gives a multiplier of 0.6.
	/// </summary>
	protected bool GetPlayerLeft(float axisValue, out float multiplier)
	{
		multiplier = 0f;
		if (axisValue < -AxisDeadZone)
		{
			multiplier = -axisValue;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A push to the right turns right, which TurnHead takes as negative: 0.6 gives -0.6.
	/// </summary>
	protected bool GetPlayerRight(float axisValue, out float multiplier)
	{
		multiplier = 0f;
		if (axisValue > AxisDeadZone)
		{
			multiplier = -axisValue;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Menus take the reading as it is (up and right positive) once it leaves the dead zone.
	/// </summary>
	protected bool GetMenuMultiplier(float axisValue, out float multiplier)
	{
		multiplier = 0f;
		if (Mathf.Abs(axisValue) > AxisDeadZone)
		{
			multiplier = axisValue;
			return true;
		}
		return false;
	}
}
