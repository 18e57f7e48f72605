/*
 * Carousel icon that sets the global match type to its own value before running the base trigger.
 */
using UnityEngine;

public class ModeSelectTypeObject : CarouselTypeSelectObject
{
    public MatchType _MatchType;

    public override void IconTriggered()
    {
        MatchTypeController.ChangeMatchType(_MatchType);
        base.IconTriggered();
    }
}
