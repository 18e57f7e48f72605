using UnityEngine;

/// <summary>
/// The keyboard as one player. Flying reads held keys; every menu action fires on the frame its
/// key goes down, so one press moves one step.
/// </summary>
public class KeyboardControl : IPlayerControl
{
	private AssignedControlType controllerType;
	private int playerSlotIndex = -1;
	private DelayedButtonPress delayedBack = new DelayedButtonPress(0.6f);

	public KeyboardControl()
	{
		ControllerType = AssignedControlType.Arrows;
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

	public bool CheckPropel(out float multiplier)
	{
		return CheckHeld(KeyCode.UpArrow, 1f, out multiplier);
	}

	/// <summary>
	/// TurnHead takes left turns as positive and right turns as negative.
	/// </summary>
	public bool CheckLeft(out float multiplier)
	{
		return CheckHeld(KeyCode.LeftArrow, 1f, out multiplier);
	}

	public bool CheckRight(out float multiplier)
	{
		return CheckHeld(KeyCode.RightArrow, -1f, out multiplier);
	}

	public bool CheckMenuHorizontalAxis(out float multiplier)
	{
		return CheckAxisPress(KeyCode.RightArrow, KeyCode.LeftArrow, out multiplier);
	}

	public bool CheckMenuVerticalAxis(out float multiplier)
	{
		return CheckAxisPress(KeyCode.UpArrow, KeyCode.DownArrow, out multiplier);
	}

	public bool CheckContinueButton()
	{
		return Input.GetKeyDown(KeyCode.Return);
	}

	public bool CheckBackButton()
	{
		return Input.GetKeyDown(KeyCode.Backspace);
	}

	public bool CheckDelayBackButton(out float delayValue)
	{
		return delayedBack.CheckPress(Input.GetKey(KeyCode.Backspace), out delayValue);
	}

	public bool CheckPauseButton()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public bool CheckPlayerScreenControls()
	{
		return Input.GetKeyDown(KeyCode.C);
	}

	public bool CheckPlayerScreenAdd()
	{
		return Input.GetKeyDown(KeyCode.Return);
	}

	public bool CheckPlayerScreenRemove()
	{
		return Input.GetKeyDown(KeyCode.Backspace);
	}

	public bool CheckPlayerScreenStart()
	{
		return Input.GetKeyDown(KeyCode.Return);
	}

	public bool CheckAIAdd()
	{
		return Input.GetKeyDown(KeyCode.Equals);
	}

	public bool CheckAIRemove()
	{
		return Input.GetKeyDown(KeyCode.Minus);
	}

	public bool CheckTaunt()
	{
		return Input.GetKeyDown(KeyCode.T);
	}

	public bool CheckLeaderboard()
	{
		return Input.GetKeyDown(KeyCode.L);
	}

	public bool CheckLeaderboardLeft()
	{
		return Input.GetKeyDown(KeyCode.Q);
	}

	public bool CheckLeaderboardRight()
	{
		return Input.GetKeyDown(KeyCode.E);
	}

	private bool CheckHeld(KeyCode key, float heldValue, out float multiplier)
	{
		multiplier = 0f;
		if (Input.GetKey(key))
		{
			multiplier = heldValue;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The positive key gives 1 and the negative key -1; the positive key wins if both go down in
	/// the same frame.
	/// </summary>
	private bool CheckAxisPress(KeyCode positiveKey, KeyCode negativeKey, out float multiplier)
	{
		multiplier = 0f;
		if (Input.GetKeyDown(positiveKey))
		{
			multiplier = 1f;
		}
		else if (Input.GetKeyDown(negativeKey))
		{
			multiplier = -1f;
		}
		return multiplier != 0f;
	}
}
