/// <summary>
/// The control of an AI slot. An AI narwhal is flown by its AIPlayer component, which calls the
/// Player's AI methods directly, and an AI presses nothing in menus, so every check answers no
/// input.
/// </summary>
public class AIControl : IPlayerControl
{
	private AssignedControlType controllerType;
	private int playerSlotIndex = -1;

	public AIControl()
	{
		ControllerType = AssignedControlType.AI;
	}

	public AssignedControlType ControllerType
	{
		get { return controllerType; }
		set { controllerType = value; }
	}

	public int PlayerSlotIndex
	{
		get { return playerSlotIndex; }
		set { playerSlotIndex = value; }
	}

	public bool CheckPropel(out float multiplier)
	{
		multiplier = 0f;
		return false;
	}

	public bool CheckLeft(out float multiplier)
	{
		multiplier = 0f;
		return false;
	}

	public bool CheckRight(out float multiplier)
	{
		multiplier = 0f;
		return false;
	}

	public bool CheckMenuHorizontalAxis(out float multiplier)
	{
		multiplier = 0f;
		return false;
	}

	public bool CheckMenuVerticalAxis(out float multiplier)
	{
		multiplier = 0f;
		return false;
	}

	public bool CheckContinueButton()
	{
		return false;
	}

	public bool CheckBackButton()
	{
		return false;
	}

	public bool CheckDelayBackButton(out float delayValue)
	{
		delayValue = 0f;
		return false;
	}

	public bool CheckPauseButton()
	{
		return false;
	}

	public bool CheckPlayerScreenControls()
	{
		return false;
	}

	public bool CheckPlayerScreenAdd()
	{
		return false;
	}

	public bool CheckPlayerScreenRemove()
	{
		return false;
	}

	public bool CheckPlayerScreenStart()
	{
		return false;
	}

	public bool CheckAIAdd()
	{
		return false;
	}

	public bool CheckAIRemove()
	{
		return false;
	}

	public bool CheckTaunt()
	{
		return false;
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
		return false;
	}
}
