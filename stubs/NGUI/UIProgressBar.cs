// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1 whose change calls the onChange
// list. A slider (laid out left to right) also takes the "OnKey" message that menus broadcast: left steps it down,
// right steps it up, by one of numberOfSteps (or by an eighth when it has no steps).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // 0 or 1: any value; otherwise the value snaps to that many evenly spaced steps.
    public int numberOfSteps;

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (numberOfSteps > 1)
            {
                clamped = Mathf.RoundToInt(clamped * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
            }
            if (clamped == mValue)
            {
                return;
            }
            mValue = clamped;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
    private void OnKey(KeyCode key)
    {
        if (!enabled)
        {
            return;
        }
        float step = numberOfSteps > 1 ? 1f / (numberOfSteps - 1) : 0.125f;
        if (key == KeyCode.LeftArrow)
        {
            value = value - step;
        }
        else if (key == KeyCode.RightArrow)
        {
            value = value + step;
        }
    }
}

public class UIScrollBar : UISlider
{
}
