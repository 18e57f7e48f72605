/*
 * Maps Wii Remote buttons to the game's player, menu and vibration queries for one remote chosen
 * by index. Every input query goes through CheckRemoteButton, which fetches the remote from
 * WiiUInput again on each call and reports false when the index is -1 or no remote is returned.
 * Movement and propel read held buttons, while menu and screen actions react only on the frame a
 * button goes down; the shared base class turns the raw values into multipliers.
 */
using UnityEngine;

public class WiiRemoteControl : BaseGamepadControl, IControllerConnected, IControllerVibrate, IPlayerControl
{
	private DelayedButtonPress delayedBack = new DelayedButtonPress(0.6f);

	private AssignedControlType controllerType;
	private UnityEngine.WiiURemote remote;
	/// <summary>
	/// -1 means unassigned; with controller index -1 every input check returns false and Vibrate
	/// returns early.
	/// </summary>
	private int playerSlotIndex = -1;
	private int _ControllerIndex = -1;

	public WiiRemoteControl(int controllerIndex)
		:
		base()
	{
		ControllerType = AssignedControlType.Wiimote;
		_ControllerIndex = controllerIndex;
	}
	#region IPlayerControl implementation
	public AssignedControlType ControllerType {
		get {
			return controllerType;
		}
		set {
			controllerType = value;
		}
	}

	public int PlayerSlotIndex {
		get {
			return playerSlotIndex;
		}
		set {
            playerSlotIndex = value;
		}
	}

	public bool CheckPropel(out float multiplier)
	{
        multiplier = 0f;
		if (CheckRemoteButton(UnityEngine.WiiUButton.Two, true))
		{
			multiplier = 1f;
			return true;
		}
		return false;
	}

	public bool CheckPlayerScreenControls()
	{
		return false;
	}

	public bool CheckContinueButton()
	{
		return CheckRemoteButton(UnityEngine.WiiUButton.Two);
	}

	public bool CheckBackButton()
	{
		return CheckRemoteButton(UnityEngine.WiiUButton.One);
	}

	public bool CheckLeft(out float multiplier)
	{
        // Horizontal movement comes from the Up and Down buttons: held Up gives -1 for left, held
        // Down gives +1 for right.
        float analog = CheckRemoteButton(UnityEngine.WiiUButton.Up, true) ? -1f : 0f;	
		return GetPlayerLeft(analog, out multiplier);
	}

	public bool CheckRight(out float multiplier)
	{
			float analog = CheckRemoteButton(UnityEngine.WiiUButton.Down, true) ? 1f : 0f;
		return GetPlayerRight(analog, out multiplier);
	}

	public bool CheckMenuHorizontalAxis(out float multiplier)
	{
        float analog = 0f;
        // Menus use the same mapping: Up/Down drive the horizontal axis and Left/Right the
        // vertical one; Up wins if both are pressed.
        if(CheckRemoteButton(UnityEngine.WiiUButton.Up))
        {
            analog = -1f;
        }
        else if(CheckRemoteButton(UnityEngine.WiiUButton.Down))
        {
            analog = 1f;
        }
        return GetMenuMultiplier(analog, out multiplier);
	}

	public bool CheckMenuVerticalAxis(out float multiplier)
	{
        float analog = 0f;
        if(CheckRemoteButton(UnityEngine.WiiUButton.Left))
        {
            analog = -1f;
        }
        else if(CheckRemoteButton(UnityEngine.WiiUButton.Right))
        {
            analog = 1f;
        }
        return GetMenuMultiplier(analog, out multiplier);
	}

	public bool CheckPlayerScreenAdd()
	{
        return CheckRemoteButton(UnityEngine.WiiUButton.A);
	}
	
	public bool CheckPlayerScreenRemove()
	{
        // One is shared by back, remove, taunt and the held check for delayed back; Two by
        // continue, start and propel; Plus by rules, pause and AI add.
        return CheckRemoteButton(UnityEngine.WiiUButton.One);
	}

	public bool CheckPlayerScreenStart()
	{
        return CheckRemoteButton(UnityEngine.WiiUButton.Two);
	}

	public bool CheckRulesButton()
	{
        return CheckRemoteButton(UnityEngine.WiiUButton.Plus);
	}

	public bool CheckPauseButton()
	{
        return CheckRemoteButton(UnityEngine.WiiUButton.Plus);
	}

	public bool CheckDelayBackButton(out float delayValue)
	{
		bool downCheck = CheckRemoteButton(UnityEngine.WiiUButton.One, true);
		// Passes the held state on every call so the delay helper sees the button each frame; the
		// result and delayValue come from that helper.
		return delayedBack.CheckPress(downCheck, out delayValue);
	}

	public bool CheckAIAdd()
	{
		return CheckRemoteButton(UnityEngine.WiiUButton.Plus);
	}

	public bool CheckAIRemove()
	{
		return CheckRemoteButton(UnityEngine.WiiUButton.Minus);
	}

	public bool CheckToggleTeamMode()
	{
		return false;
	}

	public bool CheckTaunt()
	{
		return CheckRemoteButton(UnityEngine.WiiUButton.One);
	}

	private bool CheckRemoteButton(UnityEngine.WiiUButton button, bool holding=false)
	{
        if (_ControllerIndex == -1)
        {
            return false;
        }
		remote = UnityEngine.WiiUInput.GetRemote((uint)_ControllerIndex);
		if (remote == null)
		{
			return false;
		}
        // Held checks are true on every frame the button is down; press checks only on the frame
        // it goes down.
        return holding ? remote.GetButton(button) : remote.GetButtonDown(button);
	}

	public bool CheckLeaderboard()
	{
		return false;
	}

	public bool CheckLeaderboardLeft()
	{
		return false;
	}

	public bool CheckLeaderboardRight()
	{
		return CheckRemoteButton(UnityEngine.WiiUButton.B);
	}

	public bool IsControllerConnected()
	{
        if(_ControllerIndex == -1)
        {
            return false;
        }
		remote = UnityEngine.WiiUInput.GetRemote((uint)_ControllerIndex);
		// Unlike the input checks, a remote that is returned but reports a disconnected status
		// also counts as not connected.
		if (remote == null || remote.error == UnityEngine.WiiUInput.Status.INPUT_STATUS_ERROR_DISCONNECTED)
		{
			return false;
		}
		return true;
	}

	#endregion

	#region IControllerVibrate implementation

	public void Vibrate(float intensity)
	{
        if(_ControllerIndex == -1)
        {
            return;
        }
		// Starts a fixed 50-byte pattern only when no rumble playback is running, so repeated
		// calls don't restart it; intensity doesn't change the pattern.
		if (!UnityEngine.WiiUInput.IsRumbleMotorPlaybackPlaying((uint)_ControllerIndex))
		{
			var bytes = new byte[50];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = 0x01;
			}
			UnityEngine.WiiUInput.PlayRumbleMotor((uint)_ControllerIndex, bytes, 50);
		}
	}

	public void Vibrate(float leftMotor, float rightMotor)
	{
		// Both motors collapse into the single-argument call, so only leftMotor is passed on.
		Vibrate(leftMotor);
	}

	public void StopVibrate()
	{
		UnityEngine.WiiUInput.ControlMotor((uint)_ControllerIndex, false);
	}

	#endregion
}
