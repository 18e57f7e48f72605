/*
 * Adapts the Wii U GamePad to the player-control interface. Each check refetches the pad from
 * WiiUInput before reading it, so each read sees the current pad object. Menu buttons fire on the
 * press frame. Stick and D-pad values go through the dead-zone helpers in BaseGamepadControl, and
 * vibration drives the motor of gamepad state 0.
 */
using UnityEngine;

public class WiiGamepadControl : BaseGamepadControl, IControllerVibrate, IPlayerControl
{
	AssignedControlType controllerType;
	
	WiiUGamePad gamePad;
	DelayedButtonPress delayedBack = new DelayedButtonPress(0.6f);
	
	public WiiGamepadControl()
	{
		ControllerType = AssignedControlType.WiiGamePad;
		gamePad = WiiUInput.GetGamePad();
	}

	public AssignedControlType ControllerType
	{
		get {return controllerType;}
		set { controllerType = value; }
	}

	/// <summary>
	/// -1 means unseated until PlayerControlManager assigns a slot.
	/// </summary>
	int playerSlotIndex = -1;

	public int PlayerSlotIndex
	{
		get
		{
			return playerSlotIndex;
		}

		set
		{
			playerSlotIndex = value;
		}
	}

	public bool CheckLeaderboard()
	{
		gamePad = WiiUInput.GetGamePad();
		
		return gamePad.GetButtonDown(WiiUGamePadButton.Y);
	}
	
	public bool CheckLeaderboardLeft()
	{
		gamePad = WiiUInput.GetGamePad();
		
		return gamePad.GetButtonDown(WiiUGamePadButton.L);
	}
	
	public bool CheckLeaderboardRight()
	{
		gamePad = WiiUInput.GetGamePad();
		
		return gamePad.GetButtonDown(WiiUGamePadButton.R);
	}

	public bool CheckPropel(out float multiplier)
	{
		multiplier = 0;
		gamePad = WiiUInput.GetGamePad();
		
		// Any of the four buttons propels at full strength. This pad has no analog path here, so
		// multiplier is only ever 1 or 0.
		if(gamePad.GetButton(WiiUGamePadButton.A) || 
		   gamePad.GetButton(WiiUGamePadButton.B)||
		   gamePad.GetButton(WiiUGamePadButton.ZR)  ||
		   gamePad.GetButton(WiiUGamePadButton.ZL)  )
		   
		{
			multiplier = 1;return true;
		}
		
		return false;
	}
	
	public bool CheckPlayerScreenControls()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.X);
	}
	
	public bool CheckContinueButton()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.A);
	}
	
	public bool CheckBackButton()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.B);
	}

	/// <summary>
	/// Reads held state, unlike the press-frame checks, so DelayedButtonPress can time the hold.
	/// </summary>
	public bool CheckDelayBackButton(out float delayValue)
	{
		gamePad = WiiUInput.GetGamePad();
		bool backButtonDown = gamePad.GetButton(WiiUGamePadButton.B);
		return delayedBack.CheckPress(backButtonDown, out delayValue);
	}
	
	public bool CheckLeft(out float multiplier)
	{
		multiplier = 0;
		
		gamePad = WiiUInput.GetGamePad();
		
		// The D-pad becomes a full -1 reading and is tried between the two sticks; in CheckRight
		// it is tried last. The first source that counts wins.
		return GetPlayerLeft(gamePad.leftStick.x, out multiplier) || GetPlayerLeft(gamePad.GetButton(WiiUGamePadButton.Left) ? -1f : 0f, out multiplier) || GetPlayerLeft(gamePad.rightStick.x, out multiplier);
	}
	
	public bool CheckRight(out float multiplier)
	{
		multiplier = 0;
		gamePad = WiiUInput.GetGamePad();

		return (GetPlayerRight(gamePad.leftStick.x, out multiplier) || GetPlayerRight(gamePad.rightStick.x, out multiplier)) || GetPlayerRight(gamePad.GetButton(WiiUGamePadButton.Right) ? 1f : 0f, out multiplier);
	}
	
	public bool CheckMenuHorizontalAxis(out float multiplier)
	{
		gamePad = WiiUInput.GetGamePad();

		float dpad = 0;
		// Left is checked first, so holding both Left and Right reads as -1.
		if(gamePad.GetButton(WiiUGamePadButton.Left)) dpad = -1;
		else if(gamePad.GetButton(WiiUGamePadButton.Right)) dpad = 1;

		return GetMenuMultiplier(gamePad.leftStick.x, out multiplier) || GetMenuMultiplier(dpad, out multiplier);
	}
	
	public bool CheckMenuVerticalAxis(out float multiplier)
	{
		gamePad = WiiUInput.GetGamePad();

		float dpad = 0;
		// Up maps to +1 and Down to -1, and Up wins when both are held.
		if(gamePad.GetButton(WiiUGamePadButton.Up)) dpad = 1;
		else if(gamePad.GetButton(WiiUGamePadButton.Down)) dpad = -1;

		return GetMenuMultiplier(gamePad.leftStick.y, out multiplier) || GetMenuMultiplier(dpad, out multiplier);
	}
	
	public bool CheckPlayerScreenAdd()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.A);
	}
	
	public bool CheckPlayerScreenRemove()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.B);
	}
	
	public bool CheckPlayerScreenStart()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.A);
	}
	
	public bool CheckRulesButton()
	{
		gamePad = WiiUInput.GetGamePad();
		return false;
	}
	
	public bool CheckPauseButton()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.Plus);
	}
	
	public bool CheckAIAdd()
	{
		gamePad = WiiUInput.GetGamePad();
		// Plus is shared with CheckPauseButton; the calling screen decides which meaning applies.
		return gamePad.GetButtonDown(WiiUGamePadButton.Plus);
	}
	
	public bool CheckAIRemove()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.Minus);
	}
	
	public bool CheckToggleTeamMode()
	{
		gamePad = WiiUInput.GetGamePad();
		return 
		gamePad.GetButtonDown(WiiUGamePadButton.ZL) 
		|| gamePad.GetButtonDown(WiiUGamePadButton.ZR);
	}
	
	public bool CheckTaunt()
	{
		gamePad = WiiUInput.GetGamePad();
		return gamePad.GetButtonDown(WiiUGamePadButton.Y) || gamePad.GetButtonDown(WiiUGamePadButton.X);
	}
	
	public void Vibrate(float intensity)
	{
		// Builds a fixed buffer and sends it to the motor through gamepad 0's state object.
		byte[] buf = new byte[15];
		WiiUGamePadState gps = WiiUInput.GamePadState(0);

		for( int i = 0; i < 15; i++ )
		{
			buf[i] = 202;
		}
				
		gps.ControlMotor(buf,120);
	}
	
	public void Vibrate(float leftMotor, float rightMotor)
	{
		// Routes through the one-value overload with leftMotor.
		Vibrate(leftMotor);
	}
	
	public void StopVibrate()
	{
		// Stops the motor on the same gamepad 0 that Vibrate drives.
		WiiUInput.GamePadState(0).StopMotor();
	}
}
