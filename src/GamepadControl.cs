using UnityEngine;
using InControl;

/// <summary>
/// A PC gamepad read through InControl. Menu buttons fire on the frame they are pressed.
/// </summary>
public class GamepadControl : BaseGamepadControl, IControllerConnected, IPlayerControl
{
	private InputDevice _Device;
	private AssignedControlType controllerType;
	private int playerSlotIndex = -1;
	private DelayedButtonPress delayedBack = new DelayedButtonPress(0.6f);

	public GamepadControl(InputDevice device)
	{
		_Device = device;
		ControllerType = AssignedControlType.GamePad;
	}

	public InputDevice Device
	{
		get { return _Device; }
	}

	public AssignedControlType ControllerType
	{
		get { return controllerType; }
		set { controllerType = value; }
	}

	/// <summary>
	/// -1 means no slot is assigned, matching what RemovePlayerControl writes.
	/// </summary>
	public int PlayerSlotIndex
	{
		get { return playerSlotIndex; }
		set { playerSlotIndex = value; }
	}

	/// <summary>
	/// A gives full strength; otherwise the right trigger past 0.2 propels at its own depth.
	/// </summary>
	public bool CheckPropel(out float multiplier)
	{
		multiplier = 0f;
		if (_Device.Action1.IsPressed)
		{
			multiplier = 1f;
			return true;
		}
		float trigger = _Device.RightTrigger.Value;
		if (trigger > AxisDeadZone)
		{
			multiplier = trigger;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sources are tried in order: left stick, D-pad, right stick.
	/// </summary>
	public bool CheckLeft(out float multiplier)
	{
		return GetPlayerLeft(_Device.LeftStick.Vector.x, out multiplier) ||
			GetPlayerLeft(_Device.DPad.Vector.x, out multiplier) ||
				GetPlayerLeft(_Device.RightStick.Vector.x, out multiplier);
	}

	public bool CheckRight(out float multiplier)
	{
		return GetPlayerRight(_Device.LeftStick.Vector.x, out multiplier) ||
			GetPlayerRight(_Device.DPad.Vector.x, out multiplier) ||
				GetPlayerRight(_Device.RightStick.Vector.x, out multiplier);
	}

	public bool CheckMenuHorizontalAxis(out float multiplier)
	{
		return GetMenuMultiplier(_Device.LeftStick.Vector.x, out multiplier) ||
			GetMenuMultiplier(_Device.DPad.Vector.x, out multiplier);
	}

	/// <summary>
	/// InControl reports up as positive, as the menus expect, so nothing is inverted.
	/// </summary>
	public bool CheckMenuVerticalAxis(out float multiplier)
	{
		return GetMenuMultiplier(_Device.LeftStick.Vector.y, out multiplier) ||
			GetMenuMultiplier(_Device.DPad.Vector.y, out multiplier);
	}

	public bool CheckContinueButton()
	{
		return _Device.Action1.WasPressed;
	}

	public bool CheckBackButton()
	{
		return _Device.Action2.WasPressed;
	}

	public bool CheckDelayBackButton(out float delayValue)
	{
		return delayedBack.CheckPress(_Device.Action2.IsPressed, out delayValue);
	}

	public bool CheckPauseButton()
	{
		return _Device.MenuWasPressed;
	}

	public bool CheckPlayerScreenControls()
	{
		return _Device.Action3.WasPressed;
	}

	public bool CheckPlayerScreenAdd()
	{
		return _Device.Action1.WasPressed;
	}

	public bool CheckPlayerScreenRemove()
	{
		return _Device.Action2.WasPressed;
	}

	public bool CheckPlayerScreenStart()
	{
		return _Device.Action1.WasPressed;
	}

	public bool CheckAIAdd()
	{
		return _Device.RightBumper.WasPressed;
	}

	public bool CheckAIRemove()
	{
		return _Device.LeftBumper.WasPressed;
	}

	public bool CheckTaunt()
	{
		return _Device.Action3.WasPressed;
	}

	public bool CheckLeaderboard()
	{
		return _Device.Action4.WasPressed;
	}

	public bool CheckLeaderboardLeft()
	{
		return _Device.LeftBumper.WasPressed;
	}

	public bool CheckLeaderboardRight()
	{
		return _Device.RightBumper.WasPressed;
	}

	/// <summary>
	/// A pad counts as connected while InControl still lists its device.
	/// </summary>
	public bool IsControllerConnected()
	{
		return PlayerControlManager.IsInCurrentDevices(_Device);
	}
}
