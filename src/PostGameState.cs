/*
 * On entry this fully resets the game, waits one fixed-update step, plays the title object's clip
 * if one is assigned, and then moves to the title screen.
 */
using UnityEngine;
using System.Collections;

public class PostGameState : BaseScreen 
{
    public GameTimer gameTimer;
    
    [SerializeField]
	private AnimatedChangeItemState _TitleObject;

	public override void Enter()
	{
		base.Enter();
		
		SingletonBase<GameResetter>.Instance.ResetFullGame();
        
        StartCoroutine(DelayTitleShow());
	}

    private IEnumerator DelayTitleShow()
    {
        // Both the clip and the state change wait for this step instead of running inside Enter.
        yield return new WaitForFixedUpdate();
        
        if (_TitleObject != null)
        {
            _TitleObject.TargetState.animation.Play(_TitleObject.ClipName);
        }
        
        stateManager.ChangeState<TitleScreen>();
    }

    public override void Exit()
    {
        base.Exit();
    }
}
