using UnityEngine;

/// <summary>
/// Controls help for one kind of controller; the lobby shows the one matching a player's control.
/// </summary>
public class PlayerControlWidget : MonoBehaviour
{
    public AssignedControlType ControlType;
}
