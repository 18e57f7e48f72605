/*
 * Maps Wii U Pro Controller sticks and buttons to the game's player, menu and vibration queries
 * for one controller chosen by index. Three private helpers read the left stick, the right stick
 * or a button; each fetches the controller from WiiUInput again per call and returns zero or false
 * when the index is -1 or no controller comes back. The public checks combine these readings, and
 * the shared base class turns raw stick values into movement and menu multipliers.
 */
using UnityEngine;

public class WiiUProControl : BaseGamepadControl, IControllerConnected, IControllerVibrate, IPlayerControl
{
	private DelayedButtonPress delayedBack = new DelayedButtonPress(0.6f);

	private AssignedControlType controllerType;
	private UnityEngine.WiiUProController proController;
    private int playerSlotIndex = -1;
	/// <summary>
	/// -1 leaves the object unbound: every reading is zero or false and Vibrate returns early.
	/// </summary>
	private int controllerIndex = -1;
	
	public WiiUProControl(int _controllerIndex)
			: base()
	{
		ControllerType = AssignedControlType.WiiUProController;
		controllerIndex = _controllerIndex;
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
		// Any of four held buttons propels at full strength; there is no analog propel.
		if (CheckProControllerButton(UnityEngine.WiiUProControllerButton.A, true)
            || CheckProControllerButton(UnityEngine.WiiUProControllerButton.B, true)
            || CheckProControllerButton(UnityEngine.WiiUProControllerButton.ZL, true)
            || CheckProControllerButton(UnityEngine.WiiUProControllerButton.ZR, true))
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
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.A);
	}
	
	public bool CheckBackButton()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.B);
	}
	
	public bool CheckLeft(out float multiplier)
	{
		// The left stick is tried first; the right stick is read only when the left one doesn't
		// register, and its call then sets multiplier.
		return GetPlayerLeft(CheckProControllerLeftAnalog().x, out multiplier) ||
			GetPlayerLeft(CheckProControllerRightAnalog().x, out multiplier);
	}
	
	public bool CheckRight(out float multiplier)
	{
		return GetPlayerRight(CheckProControllerLeftAnalog().x, out multiplier) ||
			GetPlayerRight(CheckProControllerRightAnalog().x, out multiplier);
	}
	
	public bool CheckMenuHorizontalAxis(out float multiplier)
	{
		// Menus read only the left stick, and its raw y is passed unchanged.
		return GetMenuMultiplier(CheckProControllerLeftAnalog().x, out multiplier);
	}

	public bool CheckMenuVerticalAxis(out float multiplier)
	{
		return GetMenuMultiplier(CheckProControllerLeftAnalog().y, out multiplier);
	}

	public bool CheckPlayerScreenAdd()
	{
		// Add and Start both fire on an A press, Remove and back share B, and taunt accepts X or
		// Y.
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.A);
	}
	
	public bool CheckPlayerScreenRemove()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.B);
	}
	
	public bool CheckPlayerScreenStart()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.A);
	}

	public bool CheckRulesButton()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.Plus);
	}

	public bool CheckPauseButton()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.Plus);
	}

	public bool CheckDelayBackButton(out float delayValue)
	{
		// Uses the held state of B so the delay helper sees it every frame; continue, back and the
		// screen actions use press-only checks.
		bool downCheck = CheckProControllerButton(UnityEngine.WiiUProControllerButton.B, true);
		return delayedBack.CheckPress(downCheck, out delayValue);
	}
	
	public bool CheckAIAdd()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.Plus);
	}
	
	public bool CheckAIRemove()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.Minus);
	}
	
	public bool CheckToggleTeamMode()
	{
		return false;
	}
	
	public bool CheckTaunt()
	{
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.X)
            || CheckProControllerButton(UnityEngine.WiiUProControllerButton.Y);
	}
	
	private UnityEngine.Vector2 CheckProControllerLeftAnalog()
	{
        if(controllerIndex == -1)
        {
            return UnityEngine.Vector2.zero;
        }
		// Fetched again on each call rather than cached, so the field holds whatever the last
		// query returned.
		proController = UnityEngine.WiiUInput.GetProController((uint)controllerIndex);
		if (proController == null)
		{
			return UnityEngine.Vector2.zero;
		}
		// Copies the stick into a new Vector2; a stick at (0.5, -0.2) gives x 0.5 to the
		// left/right checks and y -0.2 to the vertical menu axis.
		return new UnityEngine.Vector2(proController.leftStick.x, proController.leftStick.y);
	}
	
	private UnityEngine.Vector2 CheckProControllerRightAnalog()
	{
        if(controllerIndex == -1)
        {
            return UnityEngine.Vector2.zero;
        }
		proController = UnityEngine.WiiUInput.GetProController((uint)controllerIndex);
		if (proController == null)
		{
			return UnityEngine.Vector2.zero;
		}
		return new UnityEngine.Vector2(proController.rightStick.x, proController.rightStick.y);
	}
	
	private bool CheckProControllerButton(UnityEngine.WiiUProControllerButton button, bool holding = false)
	{
        if(controllerIndex == -1)
        {
            return false;
        }
		proController = UnityEngine.WiiUInput.GetProController((uint)controllerIndex);
		if (proController == null)
		{
			return false;
		}
		// Held checks report every frame the button is down; press checks report only the first
		// frame.
		return holding ? proController.GetButton(button) : proController.GetButtonDown(button);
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
		return CheckProControllerButton(UnityEngine.WiiUProControllerButton.R);
	}

	public bool IsControllerConnected()
	{
        if(controllerIndex == -1)
        {
            return false;
        }
		proController = UnityEngine.WiiUInput.GetProController((uint)controllerIndex);
		// Only a null lookup counts as disconnected; no status field is checked here.
		if (proController == null)
		{
			return false;
		}
		return true;
	}
	
	#endregion
	
	#region IControllerVibrate implementation
	
	public void Vibrate(float intensity)
	{
        if(controllerIndex == -1)
        {
            return;
        }
		// Plays the same fixed 50-byte pattern whatever the intensity, and only when no playback
		// is running, so repeated calls don't restart it.
		if (!UnityEngine.WiiUInput.IsRumbleMotorPlaybackPlaying((uint)controllerIndex))
		{
			var bytes = new byte[50];
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] = 0x01;
			}
			UnityEngine.WiiUInput.PlayRumbleMotor((uint)controllerIndex, bytes, 50);
		}
	}
	
	public void Vibrate(float leftMotor, float rightMotor)
	{
		// rightMotor is dropped; leftMotor goes to the single-argument overload, which doesn't
		// read it.
		Vibrate(leftMotor);
	}
	
	public void StopVibrate()
	{
		UnityEngine.WiiUInput.ControlMotor((uint)controllerIndex, false);
	}
	
	#endregion
}
