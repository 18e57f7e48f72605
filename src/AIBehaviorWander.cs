/*
 * Makes the AI player wander at random. Enter picks a total duration and separate random choices
 * for turning and propelling, and each choice gets its own window timer. Each Update counts all
 * three timers down and re-rolls any choice whose window has run out. It then applies the current
 * turn and propel inputs to the AIPlayer. When the total duration runs out it calls CompletedTask,
 * so the owner picks a new behavior.
 */
using UnityEngine;

public class AIBehaviorWander : AIBehaviorBase
{
    float chosenTimeToStayInState;
    PlayerControlOptionJoystick currentControlOptionJoystick;
    PlayerControlOptionButtons currentControlOptionButtons;
    float turnWindowTimer;
    float propelWindowTimer;
    float minTurntime = 0.2f;
    float maxTurnTime = 2.0f;
    float minIdleTime = 0.2f;
    float maxIdleTime = 1.0f;
    float minPropelTime = 0.2f;
    float maxPropelTime = 4.0f;
    float minTimeToStayInState = 2.0f;
    float maxtimeToStayInState = 4.0f;

	public AIBehaviorWander( AIPlayer _aiPlayer ) : base(_aiPlayer)
    {
        
    }

    void ChooseControlOptionJoystick()
    {
        // Draws from every value of the enum; integer Random.Range excludes its upper bound, so
        // the index runs from 0 to Length-1.
        System.Array values = System.Enum.GetValues(typeof(PlayerControlOptionJoystick));
        currentControlOptionJoystick = (PlayerControlOptionJoystick)values.GetValue(Random.Range(0, values.Length));
        // Idle gets a window of 0.2 to 1 s and either turn gets 0.2 to 2 s; a value with no case
        // here keeps the previous timer.
        switch(currentControlOptionJoystick)
        {
            case PlayerControlOptionJoystick.Idle:
                turnWindowTimer = Random.Range(minIdleTime, maxIdleTime);
                break;
            case PlayerControlOptionJoystick.TurnLeft:
            case PlayerControlOptionJoystick.TurnRight:
                turnWindowTimer = Random.Range(minTurntime, maxTurnTime);
                break;
        }
    }

    void ChooseControlOptionButtons()
    {
        System.Array values = System.Enum.GetValues(typeof(PlayerControlOptionButtons));
        currentControlOptionButtons = (PlayerControlOptionButtons)values.GetValue(Random.Range(0, values.Length));
        // Propelling may last up to 4 s, so bursts of thrust can run longer than any turn or idle
        // window.
        switch(currentControlOptionButtons)
        {
            case PlayerControlOptionButtons.Idle:
                propelWindowTimer = Random.Range(minIdleTime, maxIdleTime);
                break;
            case PlayerControlOptionButtons.Propel:
                propelWindowTimer = Random.Range(minPropelTime, maxPropelTime);
                break;
        }
    }

    public override void Enter()
    {
        base.Enter();
        chosenTimeToStayInState = Random.Range(minTimeToStayInState, maxtimeToStayInState);
        ChooseControlOptionJoystick();
        ChooseControlOptionButtons();
    }

    public override void Update()
    {
        base.Update();

        chosenTimeToStayInState -= Time.deltaTime;

        // Returns before the input timers are touched, so the frame that ends the state sends no
        // turn or propel.
        if (chosenTimeToStayInState <= 0)
        {
            aiPlayer.CompletedTask();
            return;
        }

        turnWindowTimer -= Time.deltaTime;

        // A re-roll can land on the same option, which simply extends it by a fresh window.
        if (turnWindowTimer <= 0)
        {
            ChooseControlOptionJoystick();
        }

        propelWindowTimer -= Time.deltaTime;

        if (propelWindowTimer <= 0)
        {
            ChooseControlOptionButtons();
        }

        // The turn and propel choices are applied every frame, independently, so the player can
        // turn while idle-propelling or propel while turning.
        switch (currentControlOptionJoystick)
        {
            case PlayerControlOptionJoystick.Idle:
                break;
            case PlayerControlOptionJoystick.TurnLeft:
                aiPlayer.TurnLeft();
                break;
            case PlayerControlOptionJoystick.TurnRight:
                aiPlayer.TurnRight();
                break;
        }

        switch (currentControlOptionButtons)
        {
            case PlayerControlOptionButtons.Idle:
                break;
            case PlayerControlOptionButtons.Propel:
                aiPlayer.Propel();
                break;
        }

    }
}
