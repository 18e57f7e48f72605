/*
 * Slot state for a player who has not joined; Enter adds nothing to the base.
 */
using UnityEngine;

public class UnjoinedState : BaseReadyUpState 
{
    public override void Enter()
    {
        base.Enter();
    }
}
