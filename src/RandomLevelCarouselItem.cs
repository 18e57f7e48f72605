/*
 * When triggered, marks random level selection as in use, sets the current level to the next
 * random pick and advances the owning carousel screen. Nothing happens unless both the parent
 * selector and its screen are present.
 */
using UnityEngine;

public class RandomLevelCarouselItem : LevelSelectWorldObject
{
    public override void IconTriggered()
    {
        if(ParentSelector != null)
        {
            CarouselBaseScreen screen = ParentSelector.BaseSelectScreen;
            if(screen != null)
            {
                RandomLevelSelector.IsUsingRandomLevelSelection = true;
                LevelSelect.CurrentLevel = RandomLevelSelector.GetNextRandomLevel();
                screen.ContinueToNextScreen();
            }
        }
    }
}
