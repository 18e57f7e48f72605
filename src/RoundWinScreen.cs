/*
 * Between rounds, shows a round-won visual and waits for the duration it returns. It then fades
 * out, resets, and returns to PreGameState for the next round.
 */
using UnityEngine;
using System.Collections;

public class RoundWinScreen : BaseScreen 
{
	[SerializeField]
	private RoundWinVisual _RoundWinVisual;
    [SerializeField]
    private HeartDropRoundVisual _HeartDropRoundVisual;

	public override void Enter()
	{
		base.Enter();
		StartCoroutine(WaitToChangeState());
	}

	private IEnumerator WaitToChangeState()
	{
		// HeartDrop and BombAttack matches share the heart drop visual; every other match type
		// uses the standard round win visual.
		if (MatchTypeController.IsCurrentMatchType(MatchType.HeartDrop) || MatchTypeController.IsCurrentMatchType(MatchType.BombAttack))
		{
			yield return new WaitForSeconds(_HeartDropRoundVisual.Show(EndGameType.RoundWon));
		}
		else
		{
			yield return new WaitForSeconds(_RoundWinVisual.Show(EndGameType.RoundWon));
		}
		
		SingletonBase<TransitionEffectScreen>.Instance.FadeOut(FadeOutComplete);
	}
	
	private void FadeOutComplete()
	{
        SingletonBase<GameResetter>.Instance.Reset();
		stateManager.ChangeState<PreGameState>();
	}
}
