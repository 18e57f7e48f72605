// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1 whose change calls the onChange
// list. A slider (laid out left to right) also takes the "OnKey" message that menus broadcast: left steps it down,
// right steps it up, by an eighth.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = value < 0f ? 0f : (value > 1f ? 1f : value);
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
        float step = 0.125f;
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
