/*
 * Waits for any possible controller to press continue, then goes to the title screen; the first
 * controller found pressing it ends the check.
 */
using UnityEngine;


public class EngagementScreen : BaseScreen 
{
	public override void UpdateState()
	{
		foreach(IPlayerControl playerControl in PlayerControlManager.PossiblePlayerControls)
		{
			if(playerControl.CheckContinueButton())
			{
				ContinueButtonPressed(playerControl);
				break;
			}
		}
	}
	
	void ContinueButtonPressed(IPlayerControl playerControl)
	{
		XboxOneGamepadControl xboxGamepad = playerControl as XboxOneGamepadControl;
		if(xboxGamepad != null)
		{
		}
		
		StateManager.ChangeState<TitleScreen>();
	}
}
