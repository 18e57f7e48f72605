/*
 * Splash screen that bobs the controller sprite up and down in a loop and goes to the title screen
 * once any continue button is pressed.
 */
using UnityEngine;

public class SplashScreenController : BaseMenuScreen
{
    [SerializeField]
    private GameObject controllerSprite;

    private void Start()
    {
        // Moves 0.05 units up in local space over 3 s, then back down, repeating forever.
        iTween.MoveBy(controllerSprite, iTween.Hash("amount", new Vector3(0, .05f, 0), "time", 3f, "looptype", iTween.LoopType.pingPong,
            "easetype", iTween.EaseType.easeOutSine, "space", Space.Self));
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void InitializeState()
    {
        base.InitializeState();
    }

    public override void UpdateState()
    {
        if(PlayerControlManager.AnyContinueButtonPressed())
        {
            stateManager.ChangeState<TitleScreen>();
        }
        base.UpdateState();
    }
}
