// Stand-in for NGUI's UIToggle: a checkbox value. Until Start the value is startsActive; from Start on, a change
// of value calls the onChange list (taking the start value calls nothing).
using System.Collections.Generic;

public class UIToggle : UIWidgetContainer
{
    public bool startsActive;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive;
    private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
                return;
            }
            if (mIsActive == value)
            {
                return;
            }
            mIsActive = value;
            EventDelegate.Execute(onChange);
        }
    }

    private void Start()
    {
        mIsActive = startsActive;
        mStarted = true;
    }
}
