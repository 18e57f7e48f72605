/*
 * Maps an Xbox One gamepad, read through Unity's Input manager, to the game's player, menu and
 * vibration queries. The constructor builds two lookup tables once: button KeyCodes parsed from
 * names such as "joystick1Button0" and axis names such as "joystick 1 analog 0", both numbered
 * from the controller index plus one. Queries look codes up in these tables, check connection
 * through a callback supplied by the caller, and pass raw axis values to the base class for
 * multipliers. Menu buttons fire on the frame a button is released.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class XboxOneGamepadControl : BaseGamepadControl, IControllerConnected, IControllerVibrate, IPlayerControl
{
	private DelayedButtonPress delayedBack = new DelayedButtonPress(0.6f);

	private AssignedControlType controllerType;
    /// <summary>
    /// Supplied by the creator and given the controller index; for any index other than -1, it
    /// alone decides connection.
    /// </summary>
    private Func<int, bool> _IsConnectedAction;

	private Dictionary<StarwhalXboxKeyCode, KeyCode> _KeyCodes = new Dictionary<StarwhalXboxKeyCode, KeyCode>();
	private Dictionary<StarwhalXboxAxisCode, string> _AxisCodes = new Dictionary<StarwhalXboxAxisCode, string>();
	protected int _ControllerIndex = -1;

    /// <summary>
    /// Set by default; flips only the left stick's vertical menu value, not the D-pad's.
    /// </summary>
    protected bool _InvertYAxis = true;

    public XboxOneGamepadControl(int index, Func<int, bool> isConnectedAction)
		: base()
	{
		_ControllerIndex = index;
		// The index must be set before these calls, because both tables build it into their names.
		InitializeControllerKeyCodes();
		InitializeAxisNames();
        _IsConnectedAction = isConnectedAction;
		ControllerType = AssignedControlType.XboxOne;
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
		get;
		set;
	}

	public int ControllerIndex
	{
		get
		{
			return _ControllerIndex;
		}
	}

	//controller specific setup functions
	private void InitializeControllerKeyCodes()
	{
		Dictionary<StarwhalXboxKeyCode, string> keyValues = new Dictionary<StarwhalXboxKeyCode, string>()
		{
			{StarwhalXboxKeyCode.A, "Button0"},
			{StarwhalXboxKeyCode.B, "Button1"},
			{StarwhalXboxKeyCode.X, "Button2"},
			{StarwhalXboxKeyCode.Y, "Button3"},
			{StarwhalXboxKeyCode.L1, "Button4"},
			{StarwhalXboxKeyCode.R1, "Button5"},
			{StarwhalXboxKeyCode.Start, "Button7"}
		};
		SetupKeyCodes(keyValues);
	}
	
	protected void SetupKeyCodes(Dictionary<StarwhalXboxKeyCode, string> buttonInformation)
	{
		foreach (var pair in buttonInformation)
		{
			// Dictionary.Add throws on a repeated key, so calling this again with a code that is
			// already mapped fails.
			_KeyCodes.Add(pair.Key, CreateKeyCode(pair.Value, _ControllerIndex));
		}
	}
	
	private void InitializeAxisNames()
	{
		Dictionary<StarwhalXboxAxisCode, string> axisCodes = new Dictionary<StarwhalXboxAxisCode, string>()
		{
			{StarwhalXboxAxisCode.LeftAnalogX, "analog 0"},
			{StarwhalXboxAxisCode.DpadX, "analog 5"},
			{StarwhalXboxAxisCode.RightAnalogX, "analog 3"},

			{StarwhalXboxAxisCode.LeftAnalogY, "analog 1"},
			{StarwhalXboxAxisCode.DpadY, "analog 6"},
			{StarwhalXboxAxisCode.RightAnalogY, "analog 4"},

			{StarwhalXboxAxisCode.L2, "analog 8"},
			{StarwhalXboxAxisCode.R2, "analog 9"}
		};
		SetupAxisNames(axisCodes);
	}
	
	private void SetupAxisNames(Dictionary<StarwhalXboxAxisCode, string> axisInformation)
	{
		foreach (var pair in axisInformation)
		{
			// Index 0 gives "joystick 1 analog 0" for LeftAnalogX, the axis name format
			// Input.GetAxis reads.
			_AxisCodes.Add(pair.Key, "joystick " + (_ControllerIndex + 1) + " " + pair.Value);
		}
	}
	
	public KeyCode CreateKeyCode(string targetButton, int controllerIndex)
	{
		// The parse ignores case, so index 0 and "Button0" give KeyCode.Joystick1Button0; a name
		// that isn't a KeyCode member throws.
		return (KeyCode)Enum.Parse(typeof(KeyCode), "joystick" + (controllerIndex + 1) + targetButton, true);
	}

	public bool CheckPropel(out float multiplier)
	{
		multiplier = 0f;
		if(!IsControllerConnected())
		{
			return false;
		}
		// Held A propels at full strength; otherwise R2 beyond the dead zone propels with its
		// analog value, so 0.7 gives multiplier 0.7.
		if (Input.GetKey(GetJoystickButton(StarwhalXboxKeyCode.A)))
		{
			multiplier = 1f;
			return true;
		}
		var inputValue = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.R2));
		if (inputValue > AxisDeadZone)
		{
			multiplier = inputValue;
			return true;
		}
		return false;
	}
	
	public bool CheckPlayerScreenControls()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return false;
	}
	
	public bool CheckContinueButton()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.A);
	}

	public bool CheckBackButton()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.B);
	}

	public bool CheckLeft(out float multiplier)
	{
		multiplier = 0f;
		if (!IsControllerConnected())
		{
			return false;
		}
		float leftAnalogStick = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.LeftAnalogX));
		float dpad = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.DpadX));
		float rightAnalogStick = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.RightAnalogX));
		// Sources are tried in the order left stick, D-pad, right stick; || stops at the first
		// that registers, and that call's multiplier is the one returned.
		return GetPlayerLeft(leftAnalogStick, out multiplier) ||
			GetPlayerLeft(dpad, out multiplier) ||
				GetPlayerLeft(rightAnalogStick, out multiplier);
	}
	
	public bool CheckRight(out float multiplier)
	{
		multiplier = 0f;
		if (!IsControllerConnected())
		{
			return false;
		}
		float leftAnalogStick = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.LeftAnalogX));
		float dpad = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.DpadX));
		float rightAnalogStick = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.RightAnalogX));
		return GetPlayerRight(leftAnalogStick, out multiplier) ||
			GetPlayerRight(dpad, out multiplier) ||
				GetPlayerRight(rightAnalogStick, out multiplier);
	}
	
	public bool CheckMenuHorizontalAxis(out float multiplier)
	{
		multiplier = 0f;
		if (!IsControllerConnected())
		{
			return false;
		}
		float leftAnalogStick = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.LeftAnalogX));
		float dpad = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.DpadX));
		return GetMenuMultiplier(leftAnalogStick, out multiplier) ||
			GetMenuMultiplier(dpad, out multiplier);
	}

	public bool CheckMenuVerticalAxis(out float multiplier)
	{
		multiplier = 0f;
		if (!IsControllerConnected())
		{
			return false;
		}
		float leftAnalogStick = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.LeftAnalogY));
        float dpad = Input.GetAxis(GetJoystickAxis(StarwhalXboxAxisCode.DpadY));
        // Only the stick value is negated: a raw 0.8 becomes -0.8, while the D-pad value passes
        // unchanged.
        if (_InvertYAxis) 
        {
            leftAnalogStick = -leftAnalogStick;
        }
        return GetMenuMultiplier(leftAnalogStick, out multiplier) ||
            GetMenuMultiplier(dpad, out multiplier);
	}

	public bool CheckPlayerScreenAdd()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		// Add and Start both use A; R1 and L1 each serve two actions, AI add/remove and
		// leaderboard right/left.
		return InputButtonUp(StarwhalXboxKeyCode.A);
	}
	
	public bool CheckPlayerScreenRemove()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.B);
	}
	
	public bool CheckPlayerScreenStart()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.A);
	}

	public bool CheckPauseButton()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.Start);
	}

	public bool CheckDelayBackButton(out float delayValue)
	{		
		// Reads the held state so the delay helper sees B on every frame, not just on release.
		bool downCheck = Input.GetKey(GetJoystickButton(StarwhalXboxKeyCode.B));
		return delayedBack.CheckPress(downCheck, out delayValue);
	}

	public bool CheckAIAdd()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.R1);
	}
	
	public bool CheckAIRemove()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.L1);
	}

	public bool CheckToggleTeamMode()
	{
		return false;
	}

	public bool CheckTaunt()
	{
		return InputButtonUp(StarwhalXboxKeyCode.X);
	}

	private bool InputButtonUp(StarwhalXboxKeyCode keyCode)
	{
		// GetKeyUp is true only on the frame the button is released, so these actions trigger on
		// release rather than on press.
		return Input.GetKeyUp(GetJoystickButton(keyCode));
	}
	
	private string GetJoystickAxis(StarwhalXboxAxisCode axisCode)
	{
		// Throws KeyNotFoundException for a code missing from the tables, that is, any axis or
		// button not set up in the constructor.
		return _AxisCodes[axisCode];
	}
	
	public bool IsControllerConnected()
	{
        if(_ControllerIndex == -1)
        {
            return false;
        }
        // The callback's answer is returned as is; this class keeps no connection state of its
        // own.
        return _IsConnectedAction.Invoke(_ControllerIndex);
	}
	
	protected KeyCode GetJoystickButton(StarwhalXboxKeyCode keyCode)
	{
		return _KeyCodes[keyCode];
	}

	public bool CheckLeaderboard()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.Y);
	}
	
	public bool CheckLeaderboardLeft()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.L1);
	}
	
	public bool CheckLeaderboardRight()
	{
		if (!IsControllerConnected())
		{
			return false;
		}
		return InputButtonUp(StarwhalXboxKeyCode.R1);
	}
	
	#endregion

	#region IControllerVibrate implementation

	public void Vibrate(float intensity)
	{
		// Routes to the two-motor overload, whose body is empty, so this controller never rumbles;
		// StopVibrate is likewise empty.
		Vibrate(intensity, intensity);
	}

	public void Vibrate(float leftMotor, float rightMotor)
	{
	}

	public void StopVibrate()
	{
	}
	#endregion
}
