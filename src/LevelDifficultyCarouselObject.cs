/*
 * When triggered inside a ChallengeLevelSelect screen, stores this icon's difficulty in that
 * class's static LevelDifficulty, then runs the base trigger. Other screens only get the base
 * trigger.
 */
using UnityEngine;

public class LevelDifficultyCarouselObject : CarouselTypeSelectObject
{
    [SerializeField]
    private ChallengeLevelDifficulty _Difficulty;

    public override void IconTriggered()
    {
        ChallengeLevelSelect challengeState = ParentSelector.BaseSelectScreen as ChallengeLevelSelect;

        if (challengeState != null)
        {
            ChallengeLevelSelect.LevelDifficulty = _Difficulty;
        }

        base.IconTriggered();
    }
}
