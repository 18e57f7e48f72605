// Stand-in for NGUI's UIPopupList: a list that a click opens and closes (the menu items it shows are the game's own).
public class UIPopupList : UIWidgetContainer
{
    private bool mIsOpen;

    public bool isOpen { get { return mIsOpen; } }

    // A click toggles the list: it opens when closed and closes when open.
    public void OnClick()
    {
        if (!enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        mIsOpen = !mIsOpen;
    }

    public void Close()
    {
        mIsOpen = false;
    }

    private void OnDisable()
    {
        Close();
    }
}
