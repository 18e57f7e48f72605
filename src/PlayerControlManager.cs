/*
 * Keeps two static lists of player inputs: every control the platform could use, and the subset
 * currently seated as players. SetupPossiblePlayerControls fills the first list by platform. On
 * Standalone it also hooks InControl's attach and detach events. The add and remove methods move
 * controls into and out of the active list, assign each one a PlayerSlotIndex and raise
 * PlayerControlsChanged. The button-check helpers poll these lists with a predicate from the
 * caller, so menus can ask whether any control, or a specific one, pressed something without
 * knowing the device type. Setup has to run before the checks; until then they iterate an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections.ObjectModel;
using InControl;

public static class PlayerControlManager
{
	/// <summary>
	/// Holds every control the platform offers, in setup order. That order decides the default slot
	/// indices and which control wins in the button checks.
	/// </summary>
	private static List<IPlayerControl> playerControls = new List<IPlayerControl>();
	/// <summary>
	/// Holds the controls seated as players. PlayerCount is its size, and AddNewPlayerControl caps
	/// it at PlayerManager.MaxPlayers.
	/// </summary>
	private static List<IPlayerControl> activePlayerControls = new List<IPlayerControl>();

	public delegate void PlayerControlsChangedDelegate();
	public static event PlayerControlsChangedDelegate PlayerControlsChanged;

	public static int PlayerCount
	{
		get { return activePlayerControls.Count; }
	}

	public static ReadOnlyCollection<IPlayerControl> PossiblePlayerControls
	{
		get
		{
			return playerControls.AsReadOnly();
		}
	}

	public static ReadOnlyCollection<IPlayerControl> ActivePlayerControls
	{
		get
		{
			return activePlayerControls.AsReadOnly();
		}
	}

    public static bool RestrictedPlayerControl
    {
		get;
		private set;
	}
	
	/// <summary>
	/// Only DeviceDetached sets this. Nothing in this class clears it, so it stays true after the
	/// first detach until outside code sets it false.
	/// </summary>
	public static bool DeviceHasBeenDetached
	{
		get;
		set;
	}
	
	public static IPlayerControl CurrentPausedController
	{
		get;
		set;
	}
	
	public static IUFOControl UFOCOntroller
	{
		get;
		set;
	}
	
	/// <summary>
	/// Only CheckButtonPress sets this, on the first successful press while it is still null.
	/// Nothing in this class resets it.
	/// </summary>
	public static IPlayerControl FirstControllerWithInput
	{
		get;
		private set;
	}

	public static IHeartDropControl HeartDropControl
	{
		get;
		set;
	}

	static PlayerControlManager()
	{
		RestrictedPlayerControl = false;
	}
	
	#region SETUP
	public static void SetupPossiblePlayerControls()
	{
        // Only the possible list is cleared here; activePlayerControls is left as it is.
        playerControls.Clear();
		// Call order sets list order. On Standalone the keyboard lands at index 0 ahead of the
		// gamepads, which makes it slot 0 by default and the first control the button checks poll.
		SetupKeyboardControls();
		
		SetupPS4Controls();

		SetupPS3Controls();
		
		SetupWiiUControls();
		
		// The two debug-only helpers after this fill UFOCOntroller and HeartDropControl, not
		// playerControls.
		SetupDefaultControllers();
		SetupDefaultUFOControllerForTesting();
		SetupDefaultHeartDropControl();

        SetupXboxOneControls();
	}
	
	private static void SetupPS3Controls()
	{
		if(PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.PS3)
		{
			// Adds four fixed pads with indexes 0 to 3. They share IsJoystickConnected, so a pad
			// that is not plugged in reports no input.
			for(int i = 0; i < 4; i++)
			{
				playerControls.Add(new PlaystationBaseControl(i, IsJoystickConnected) { ControllerType = AssignedControlType.PS3GamePad });
			}
		}
	}

	private static void SetupPS4Controls()
	{
		if(PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.PS4)
		{
			// Same four-pad setup as PS3, tagged PS4GamePad.
			for(int i = 0; i < 4; i++)
			{
				playerControls.Add(new PlaystationBaseControl(i, IsJoystickConnected) { ControllerType = AssignedControlType.PS4GamePad });
			}
		}
	}

    private static void SetupXboxOneControls()
    {
		if(PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.XBox)
		{
			for(int i = 0; i < 4; i++)
			{
				playerControls.Add(new XboxOneGamepadControl(i, IsJoystickConnected));
			}
		}
    }

	/// <summary>
	/// Unity lists a joystick's name at its index while it is connected.
	/// </summary>
	private static bool IsJoystickConnected(int index)
	{
		string[] joystickNames = Input.GetJoystickNames();
		// An index past the end returns false instead of throwing. With two names listed, index 3
		// reports disconnected, and an empty name at a listed index also counts as disconnected.
		return index < joystickNames.Length && !string.IsNullOrEmpty(joystickNames[index]);
	}

	private static void SetupDefaultControllers()
	{
		if(PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.Standalone)
		{
			// Devices already present are added now, and the handlers catch later arrivals.
			// DeviceAttached skips duplicates, so a device seen both ways gets one control.
			foreach(InputDevice inputDevice in InputManager.Devices)
			{
				DeviceAttached(inputDevice);
			}
			InputManager.OnDeviceAttached += DeviceAttached;
			InputManager.OnDeviceDetached += DeviceDetached;
		}
	}

	private static void SetupDefaultUFOControllerForTesting()
	{
		// Only debug builds with at least one InControl device get a UFO controller, bound to the
		// first device. Otherwise UFOCOntroller keeps its previous value.
		if(Debug.isDebugBuild && InputManager.Devices.Count > 0)
		{
			UFOCOntroller = new UFOGamepadControl(InputManager.Devices[0]);
		}
	}

	private static void SetupDefaultHeartDropControl()
	{
		if(Debug.isDebugBuild)
		{
			HeartDropControl = new MouseHeartDropControl();
		}
	}

	private static void SetupWiiUControls()
	{
		// This check uses Unity's RuntimePlatform instead of PlatformController. It adds one Wii U
		// GamePad, then a Pro Controller and a Remote for each of four indexes, interleaved:
		// GamePad, Pro 0, Remote 0, Pro 1, and so on.
		if(Application.platform == RuntimePlatform.WiiU)
		{
			playerControls.Add(new WiiGamepadControl());
			for(int i = 0; i < 4; i++)
			{
				playerControls.Add( new WiiUProControl(i));
				playerControls.Add( new WiiRemoteControl(i));
			}
		}
	}
	
	private static void SetupKeyboardControls()
	{
		if(PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.Standalone)
		{
			playerControls.Add(new KeyboardControl());
		}
	}

    private static void DeviceAttached(InputDevice inputDevice)
    {
        bool controlAlreadyExists = false;
        // Compares each existing GamepadControl's Device with == against the new device. The loop
        // keeps going after a match, but the result is the same.
        foreach( GamepadControl playerControl in playerControls.OfType<GamepadControl>())
        {
            if(playerControl.Device == inputDevice )
            {
                controlAlreadyExists = true;
            }
        }

        if(!controlAlreadyExists)
        {
            playerControls.Add(new GamepadControl(inputDevice));
        }

    }
    
	#region SETUP: GAMEPAD
    /// <summary>
    /// Only raises the flag. The detached device's GamepadControl stays in playerControls and, if
    /// seated, in activePlayerControls.
    /// </summary>
    private static void DeviceDetached(InputDevice inputDevice)
    {

        DeviceHasBeenDetached = true;
    }
    
	#endregion
	
	#endregion
	
	#region CONTROL CHECK
	public static bool IsInCurrentDevices(InputDevice inputDevice)
	{
		// True while InControl still lists this exact device.
		return InputManager.Devices.Contains(inputDevice);
	}
	
	#region CONTROL CHECK: GAMEPAD
	public static bool IsDeviceInPossibleControls(InputDevice inputDevice, out GamepadControl gamePadControl)
	{
		gamePadControl = null;
		// Searches only GamepadControl entries. A match also needs both devices to be
		// UnityInputDevice instances; the first match is returned and both Meta values are logged.
		foreach( GamepadControl playerControl in playerControls.OfType<GamepadControl>())
		{
			UnityInputDevice unityDevice = playerControl.Device as UnityInputDevice;
			UnityInputDevice testDevice = inputDevice as UnityInputDevice;
			
			if(unityDevice != null && testDevice != null)
			{
				if(playerControl.Device == inputDevice)
				{
					Debug.Log("Device: " + playerControl.Device.Meta);
					Debug.Log("Input: " + inputDevice.Meta);
					gamePadControl = playerControl;
					return true;
				}
			}
		}
		
		return false;
	}
	#endregion
    #endregion

    #region PLAYER 

    #region REMOVE ALL
    public static void RemoveAllAIControls()
    {
        // Strips AI seats without touching PlayerSlotIndex and without raising
        // PlayerControlsChanged.
        activePlayerControls.RemoveAll(delegate(IPlayerControl playerControl)
        {
            return playerControl.ControllerType == AssignedControlType.AI;
        }
        );
    }
    #endregion
    #region ADD
    public static void AddNewPlayerControl(IPlayerControl playerControl, int index)
	{
		// A null or already-seated control returns before the event, so a repeat call fires
		// nothing.
		if(playerControl == null || activePlayerControls.Contains(playerControl)) return;
		
		if(PlayerCount < PlayerManager.MaxPlayers)
		{
			activePlayerControls.Add(playerControl);
			
			// The default slot is the control's position in playerControls. With [Keyboard, PadA,
			// PadB], adding PadB with index -1 gives slot 2, and with index 1 it gives slot 1. A
			// control that is neither in playerControls nor AI keeps its old slot even when an
			// index is given.
			for(int i = 0; i < playerControls.Count; i++ )
			{
				if(playerControls[i] == playerControl)
				{
					playerControl.PlayerSlotIndex = index != -1 ? index : i;
				}
			}
			
			if(playerControl.ControllerType == AssignedControlType.AI) {

				 // An AI control takes the active count after its own add, so an AI joining two
				 // humans with index -1 gets slot 3. This overrides any slot the loop above set.
				 playerControl.PlayerSlotIndex = index != -1 ? index : activePlayerControls.Count;
			}
			
		}
		
		// Fires whether or not the cap allowed the add.
		if(PlayerControlsChanged != null)
		{
			PlayerControlsChanged();
		}
	}
	
	public static void AddWiiUGamepadToActiveControls()
	{
		// Finds the first WiiGamepadControl by exact type. This method and the removal below
		// change the active list without raising PlayerControlsChanged or setting a slot index.
		IPlayerControl control = playerControls.Find(delegate(IPlayerControl playerControl)
			{
				return playerControl.GetType() == typeof(WiiGamepadControl);
			}
		);
		
		if(activePlayerControls.Contains(control)) return;
		
		activePlayerControls.Add(control);
	}
	public static void RemoveWiiUGamepadFromActiveControls()
	{
		IPlayerControl control = playerControls.Find(delegate(IPlayerControl playerControl)
			{
				return playerControl.GetType() == typeof(WiiGamepadControl);
			}
		);
		
		if(activePlayerControls.Contains(control))
		{
			activePlayerControls.Remove(control);
		}
	}
	#endregion
	#region REMOVE
	public static void RemovePlayerControl(IPlayerControl playerControl)
	{
		if(activePlayerControls == null || !activePlayerControls.Contains(playerControl)) return;
		
		activePlayerControls.Remove(playerControl);
		// -1 marks the control as unseated.
		playerControl.PlayerSlotIndex = -1;
		
		if(PlayerControlsChanged != null)
		{
			PlayerControlsChanged();
		}
	}
	
	public static void ClearPlayerControls()
	{
		if(activePlayerControls != null)
		{
			// Clears seats only. Slot indices stay as they were, and PlayerControlsChanged is not
			// raised.
			activePlayerControls.Clear();
		}
		else
		{
			Debug.LogWarning("Active Player Controls list is null");
		}
	}

	#endregion
	#region BUTTON CHECK
	public static bool AnyContinueButtonPressed()
	{
        return CheckButtonPress(delegate(IPlayerControl playerControl)
        { return playerControl.CheckContinueButton(); },false);
	}
	
	public static bool CheckButtonPress(Func<IPlayerControl,bool> buttonToCheckFunc, bool forceCheck = false)
	{
        // While the platform overlay is open, checks return false unless forceCheck is true.
        if (PlatformOverlayController.IsOverlayOn && !forceCheck) return false;

		// Polls every possible control, seated or not, in list order and stops at the first hit,
		// so later controls are not queried on that call.
		foreach(IPlayerControl playerControl in PossiblePlayerControls)
		{
			if(buttonToCheckFunc(playerControl))
			{
				if(FirstControllerWithInput == null)
				{
					FirstControllerWithInput = playerControl;
				}
				return true;
			}
		}
		
		return false;
	}

	public static bool CheckActiveControlsAndDefaultControllers(Func<IPlayerControl,bool> buttonToCheckFunc, out IPlayerControl triggeredPlayerControl)
	{
		triggeredPlayerControl = null;
		
		foreach(IPlayerControl playerControl in PossiblePlayerControls)
		{
			// The keyboard and the Wii U GamePad are checked even when unseated. Unlike
			// CheckButtonPress, this method does not consult the overlay.
			bool isKeyboard = playerControl is KeyboardControl;
			isKeyboard = isKeyboard || playerControl is WiiGamepadControl;
		
			
			if(ActivePlayerControls.Contains(playerControl) || isKeyboard)
			{
				if(buttonToCheckFunc(playerControl))
				{
					triggeredPlayerControl = playerControl;
					return true;
				}
			}
		}
		
		return false;
	}
	
	public static IEnumerable<IPlayerControl> GetKeyboardControls()
	{
		return PossiblePlayerControls.Where(delegate(IPlayerControl playerControl)
		{
			return playerControl is KeyboardControl;
		}
		);
	}

	public static IEnumerable<IPlayerControl> GetCurrentPausedControllers()
	{
		// Collects the controls allowed to act in the pause menu, each added once: every keyboard,
		// every Wii U GamePad, the control that paused, and in challenge mode the first seated
		// control.
		List<IPlayerControl> pausedControllers = GetKeyboardControls().ToList();
		pausedControllers.AddRange(PossiblePlayerControls.Where(delegate(IPlayerControl playerControl)
			{
			return playerControl is WiiGamepadControl;
			}
		));
		
		if(CurrentPausedController != null && !pausedControllers.Contains(CurrentPausedController))
		{
			pausedControllers.Add(CurrentPausedController);
		}

		if(PlayerOptions.Instance.IsInChallengeMode)
		{
			IPlayerControl control = ActivePlayerControls.First();
			if(control != null && !pausedControllers.Contains(control))
				pausedControllers.Add(control);
		}

		return pausedControllers;
		
	}

    public static List<IPlayerControl> GetWiiUTruncatedPlayerControls(IEnumerable<IPlayerControl> playerControlList)
    {
        List<IPlayerControl> controlList = new List<IPlayerControl>(playerControlList);

        // Outside challenge mode, HeartDrop and BombAttack drop the first Wii U GamePad from a
        // copy. The caller's sequence is never modified.
        if (!PlayerOptions.Instance.IsInChallengeMode)
        {
            if (MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop) ||
                          MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
            {
                IPlayerControl wiiControl = controlList.Find(delegate(IPlayerControl playerControl)
                {
                    return playerControl.GetType() == typeof(WiiGamepadControl);
                }
                );

                if (wiiControl != null)
                    controlList.Remove(wiiControl);
            }
        }

        return controlList;
    }
	#endregion
	#endregion


	#region DEBUG

	public static AssignedControlType GetDebugControlType( AssignedControlType controllerType )
	{
		// Maps a requested control type to what the running platform supplies. PS3, PS4 and XBox
		// force their own pad type, Wii picks WiiGamePad for Arrows and Wiimote otherwise, and
		// other platforms return the input unchanged.
		switch(PlatformController.GetCurrentPlatform())
		{
		case CustomRuntimePlatforms.PS3:
			return AssignedControlType.PS3GamePad;
		case CustomRuntimePlatforms.PS4:
			return AssignedControlType.PS4GamePad;
		case CustomRuntimePlatforms.Wii:
			if(controllerType == AssignedControlType.Arrows)
				return AssignedControlType.WiiGamePad;
			else
				return AssignedControlType.Wiimote;
		case CustomRuntimePlatforms.XBox:
            return AssignedControlType.XboxOne;
		default:
			return controllerType;
		}
	}

	#endregion
}
