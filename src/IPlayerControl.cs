/// <summary>
/// KeyboardControl and GamepadControl implement this interface, and both start PlayerSlotIndex at
/// -1. Flight checks report a held input and put its strength in multiplier;
/// KeyboardControl.CheckRight gives -1 because turning treats left as positive. Menu and screen
/// button checks fire only on the frame the button goes down.
/// </summary>
public interface IPlayerControl
{
    AssignedControlType ControllerType { get; set; }
    int PlayerSlotIndex { get; set; }

    bool CheckPropel(out float multiplier);
    bool CheckLeft(out float multiplier);
    bool CheckRight(out float multiplier);
    bool CheckMenuHorizontalAxis(out float multiplier);
    bool CheckMenuVerticalAxis(out float multiplier);
    bool CheckContinueButton();
    bool CheckBackButton();
    bool CheckDelayBackButton(out float delayValue);
    bool CheckPauseButton();
    bool CheckPlayerScreenControls();
    bool CheckPlayerScreenAdd();
    bool CheckPlayerScreenRemove();
    bool CheckPlayerScreenStart();
    bool CheckAIAdd();
    bool CheckAIRemove();
    bool CheckTaunt();
    bool CheckLeaderboard();
    bool CheckLeaderboardLeft();
    bool CheckLeaderboardRight();
}
