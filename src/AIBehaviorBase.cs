/*
 * Base state for AI behaviors: it holds the owning AIPlayer and counts the seconds since Enter
 * last reset the timer.
 */
using UnityEngine;

[System.Serializable]
public class AIBehaviorBase
{
    protected AIPlayer aiPlayer;
    protected float timeInState;

    public AIBehaviorBase( AIPlayer _aiPlayer )
    {
        aiPlayer = _aiPlayer;
    }
    
    public virtual void Enter()
    {
        timeInState = 0;
    }

    public virtual void Update()
    {
        timeInState += Time.deltaTime;
    }
}
