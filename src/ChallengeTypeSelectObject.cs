/*
 * Stores this icon's challenge type when triggered, plays the select sound and advances the parent
 * carousel screen. Without a selector or screen it does nothing.
 */
using UnityEngine;

public class ChallengeTypeSelectObject : CarouselTypeSelectObject
{
	[SerializeField]
	private ChallengeModeType _ChallengeType;
	
	public override void IconTriggered()
	{
		if(ParentSelector != null)
		{
			CarouselBaseScreen screen = ParentSelector.BaseSelectScreen;
			if(screen != null)
			{	
				ChallengeLevelManager.CurrentChallengeType = _ChallengeType;
				SingletonBase<SFXManager>.Instance.PlaySound("SFX_UISelectOption", 1f, false);
				screen.ContinueToNextScreen();
			}
		}
	}
}
