/*
 * Reads one PlayStation pad through Unity's Input class and answers the IPlayerControl queries for
 * it. The constructor turns the pad index into a KeyCode for each button and a name string for
 * each axis, stored in two dictionaries that every check reads through GetJoystickButton and
 * GetJoystickAxis. Connection is decided by a callback supplied by the creator, and most checks
 * return false early when it reports the pad missing. Menu actions fire on button release, while
 * propel and the delayed back read held state. Analog values pass through dead-zone helpers
 * inherited from BaseGamepadControl.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlaystationBaseControl : BaseGamepadControl, IControllerConnected, IPlayerControl
{
    /// <summary>
    /// Filled once in the constructor. Looking up a button that is not in the table throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<PlaystationKeyCode, KeyCode> _KeyCodes = new Dictionary<PlaystationKeyCode, KeyCode>();
    private Dictionary<PlaystationAxisCode, string> _AxisCodes = new Dictionary<PlaystationAxisCode, string>();
    
    /// <summary>
    /// Zero-based; the KeyCode and axis names use the index plus one.
    /// </summary>
    protected int _ControllerIndex = -1;
    protected bool _InvertYAxis;
    private AssignedControlType controllerType;
    
	public AssignedControlType ControllerType
	{
		get {return controllerType;}
		set { controllerType = value; }
	}
    
	public int PlayerSlotIndex
	{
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
    
    /// <summary>
    /// Called with _ControllerIndex on each connection check; PlayerControlManager passes
    /// IsJoystickConnected.
    /// </summary>
    private Func<int, bool> _IsConnectedAction;
    /// <summary>
    /// Holds the timing state for the hold-to-back gesture; each control has its own.
    /// </summary>
    private DelayedButtonPress delayedBack = new DelayedButtonPress(0.6f);
    public PlaystationBaseControl(int index, Func<int, bool> isConnectedAction)
    {
        _ControllerIndex = index;

        // The key codes and axis names have to be built before any check runs, because the lookups
        // throw on missing keys.
        InitializeControllerKeyCodes();
        InitializeAxisNames();

        _IsConnectedAction = isConnectedAction;
    }

    private void InitializeControllerKeyCodes()
    {
        Dictionary<PlaystationKeyCode, string> buttonInformation = new Dictionary<PlaystationKeyCode, string>()
      {
        {PlaystationKeyCode.Cross, "Button0"},
        {PlaystationKeyCode.Circle, "Button1"},
        {PlaystationKeyCode.Square, "Button2"},
        {PlaystationKeyCode.Triangle, "Button3"},
        {PlaystationKeyCode.L1, "Button4"},
        {PlaystationKeyCode.R1, "Button5"},
        {PlaystationKeyCode.Start, "Button7"},
      };

        SetupKeyCodes(buttonInformation);
    }

    protected void SetupKeyCodes(Dictionary<PlaystationKeyCode, string> buttonInformation)
    {
        foreach (KeyValuePair<PlaystationKeyCode, string> buttonPair in buttonInformation)
        {
            // Dictionary.Add throws on a repeated key, so each button can be mapped only once per
            // instance. A subclass calling this again must not repeat keys.
            _KeyCodes.Add(buttonPair.Key, CreateKeyCode(buttonPair.Value, _ControllerIndex));
        }
    }

    private void InitializeAxisNames()
    {
        Dictionary<PlaystationAxisCode, string> axisInformation = new Dictionary<PlaystationAxisCode, string>()
      {
        {PlaystationAxisCode.LeftAnalogX, "analog 0"},
        {PlaystationAxisCode.DpadX, "analog 5"},
        {PlaystationAxisCode.RightAnalogX, "analog 3"},
        {PlaystationAxisCode.LeftAnalogY, "analog 1"},
        {PlaystationAxisCode.DpadY, "analog 6"},
        {PlaystationAxisCode.RightAnalogY, "analog 4"},
        {PlaystationAxisCode.L2, "analog 8"},
        {PlaystationAxisCode.R2, "analog 9"},
      };

        SetupAxisNames(axisInformation);
    }

    private void SetupAxisNames(Dictionary<PlaystationAxisCode, string> axisInformation)
    {
        foreach (KeyValuePair<PlaystationAxisCode, string> pair in axisInformation)
        {
			// Builds names such as "joystick 1 analog 0" for index 0. Each name has to exist as an
			// axis in the project's input settings, or Input.GetAxis throws.
			_AxisCodes.Add(pair.Key, "joystick " + (_ControllerIndex + 1) + " " + pair.Value );
        }
    }

    public KeyCode CreateKeyCode(string targetButton, int controllerIndex)
    {
        // For index 0 and "Button0" this parses "joystick1Button0", matched case-insensitively to
        // KeyCode.Joystick1Button0. A name with no matching KeyCode member throws.
        return (KeyCode)System.Enum.Parse(typeof(KeyCode), "joystick" + (controllerIndex + 1) + targetButton, true);
    }

    public bool CheckPropel(out float multiplier)
    {
        multiplier = 0f;

        if (!IsControllerConnected())
        {
            return false;
        }

        // Cross gives full thrust at 1. Otherwise the R2 reading is used as is once it passes
        // AxisDeadZone, so a half pull gives about 0.5.
        if (Input.GetKey(GetJoystickButton(PlaystationKeyCode.Cross)))
        {
            multiplier = 1f;
            return true;
        }

		float value = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.R2));
		
		if(value > AxisDeadZone)
		{
			multiplier = value;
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

        // Always false for this pad once the connection check passes.
        return false;
    }

    public bool CheckContinueButton()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.Cross);
    }

    public bool CheckBackButton()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.Circle);
    }

    public bool CheckLeft(out float multiplier)
    {
        multiplier = 0f;

        if (!IsControllerConnected())
        {
            return false;
        }

        float leftAnalogMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.LeftAnalogX));
        float dpadMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.DpadX));
        float rightAnalogMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.RightAnalogX));

        // Sources are tried in the order left stick, D-pad, right stick, and short-circuiting
        // stops at the first one that counts as left. Each call writes multiplier, so it ends with
        // the winning value, or with the last source's value when none counts.
        return GetPlayerLeft(leftAnalogMagnitude, out multiplier) || GetPlayerLeft(dpadMagnitude, out multiplier) || GetPlayerLeft(rightAnalogMagnitude, out multiplier);
    }

    public bool CheckRight(out float multiplier)
    {
        multiplier = 0f;

        if (!IsControllerConnected())
        {
            return false;
        }

        float leftAnalogMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.LeftAnalogX));
        float dpadMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.DpadX));
        float rightAnalogMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.RightAnalogX));

        return GetPlayerRight(leftAnalogMagnitude, out multiplier) || GetPlayerRight(dpadMagnitude, out multiplier) || GetPlayerRight(rightAnalogMagnitude, out multiplier);
    }

    public bool CheckMenuHorizontalAxis(out float multiplier)
    {
        multiplier = 0f;

        if (!IsControllerConnected())
        {
            return false;
        }

        float leftAnalogMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.LeftAnalogX));
        float dpadMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.DpadX));

        // Only the left stick and the D-pad drive menus; the right stick is ignored here.
        return GetMenuMultiplier(leftAnalogMagnitude, out multiplier) || GetMenuMultiplier(dpadMagnitude, out multiplier);
    }

    public bool CheckMenuVerticalAxis(out float multiplier)
    {
        multiplier = 0f;

        if (!IsControllerConnected())
        {
            return false;
        }

        float leftAnalogMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.LeftAnalogY));
        float dpadMagnitude = Input.GetAxis(GetJoystickAxis(PlaystationAxisCode.DpadY));

        // Inversion applies to the stick only, not the D-pad.
        if (_InvertYAxis)
        	leftAnalogMagnitude = -leftAnalogMagnitude;
       
        return GetMenuMultiplier(leftAnalogMagnitude, out multiplier) || GetMenuMultiplier(dpadMagnitude, out multiplier);
    }

    public bool CheckPlayerScreenAdd()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.Cross);
    }

    public bool CheckPlayerScreenRemove()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.Circle);
    }

    public bool CheckPlayerScreenStart()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.Cross);
    }

    public bool CheckPauseButton()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.Start);
    }

    public bool CheckDelayBackButton(out float delayValue)
    {
        // Reads held state instead of release and skips the connection check. DelayedButtonPress
        // keeps the timing and fills delayValue.
        bool backButtonDown = Input.GetKey(GetJoystickButton(PlaystationKeyCode.Circle));
        return delayedBack.CheckPress(backButtonDown, out delayValue);
    }

    public bool CheckAIAdd()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        // R1 and L1 also serve the leaderboard left and right checks; the calling screen decides
        // which meaning applies.
        return InputButtonUp(PlaystationKeyCode.R1);
    }

    public bool CheckAIRemove()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.L1);
    }

    public bool CheckToggleTeamMode()
    {
		return false;
    }
    
	public bool CheckTaunt()
	{
		// Runs without the connection check.
		return InputButtonUp(PlaystationKeyCode.Square);
	}

    private bool InputButtonUp(PlaystationKeyCode keyCode)
    {
        // Fires on the release frame, so menu actions trigger when the button is let go.
        return Input.GetKeyUp(GetJoystickButton(keyCode));
    }

    private string GetJoystickAxis(PlaystationAxisCode axisCode)
    {
        return _AxisCodes[axisCode];
    }

    public bool IsControllerConnected()
    {
        return _IsConnectedAction(_ControllerIndex);
    }

    protected KeyCode GetJoystickButton(PlaystationKeyCode keyCode)
    {
        return _KeyCodes[keyCode];
    }

    public bool CheckLeaderboard()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.Triangle);
    }

    public bool CheckLeaderboardLeft()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.L1);
    }

    public bool CheckLeaderboardRight()
    {
        if (!IsControllerConnected())
        {
            return false;
        }

        return InputButtonUp(PlaystationKeyCode.R1);
    }
}
