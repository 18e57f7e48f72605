using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for selectable menu entries: registers with its screen, tracks highlight, and broadcasts
/// state changes to components below it.
/// </summary>
public class MenuItemBase : MonoBehaviour
{
    /* Member containing flag on whether or not this item is currently highlighted */
    private bool _Highlighted;

    /* Member containing the original scale of this widget, used to tween */
    protected Vector3 _OriginalScale;

    /* Member responsible for holding the screen on which this item resides */
    protected BaseScreen _ParentScreen;

    /* Member reference to the title screen state manager */
    protected BaseStateManager _TitleScreenStateManager;

    /* Member reference to PlayerReadyUp that owns this item */
    protected PlayerReadyUp _ReadyUp;

    #region Properties

    public bool Highlighted
    {
        get{ return _Highlighted; }
    }

    public BaseStateManager TitleScreenStateManager
    {
        get { return _TitleScreenStateManager; }
    }

    #endregion

    #region Events

    /* Event is used to trigger subscribed menu item actions */
    public event MenuItemEvent ItemTriggeredEvent;

    #endregion


    #region Lifetime events

    void Awake()
    {
        // Initialize records the scale at Awake; instantiated menus can call it again to refresh
        // it.
        Initialize();

        /* Get the parent menu */
        SetScreen(NGUITools.FindInParents<BaseMenuScreen>(gameObject));
        _ReadyUp = NGUITools.FindInParents<PlayerReadyUp>(gameObject);
    }

    #endregion

    #region Menu Item Implementation

    /* This method is called in order to support instantiated menus */
    public virtual void Initialize()
    {
        /* Keep track of the original scale */
        _OriginalScale = transform.localScale;
    }

    public void SetStateManager(BaseStateManager titleScreenStateManager)
    {
        _TitleScreenStateManager = titleScreenStateManager;
    }

    /* Apply screen to internal member */
    public void SetScreen(BaseScreen screen)
    {
        // Registration happens on every call, so setting the same menu screen twice registers the
        // item twice.
        _ParentScreen = screen;

        BaseMenuScreen parentMenu = _ParentScreen as BaseMenuScreen;
        if (parentMenu != null)
        {
            parentMenu.RegisterMenuItem(this);
        }
    }

    /* Method resonsible for updating the menu item */
    public virtual void UpdateItem(IEnumerable<IPlayerControl> menuControls, bool allowEvents)
    {
        // With events disabled the continue button is ignored entirely.
        if (!allowEvents)
            return;

        if (PlayerControlManager.CheckButtonPress(playerControl => playerControl.CheckContinueButton(), allowEvents))
        {
            ItemTriggered();
        }
    }

    /* Method responsible for calling any actions handed over to the events handler */
    public virtual void ItemTriggered()
    {
		DemoMenuItem demoMenuItem = GetComponent<DemoMenuItem>();
        if (demoMenuItem != null)
        {
            // Items not allowed in the current game type do nothing: no event and no broadcast.
            if (!DemoManager.IsItemAllowedInCurrentGameType(demoMenuItem.AllowedGameVersions))
            {
                return;
            }
        }
        if (ItemTriggeredEvent != null)
        {
            ItemTriggeredEvent(this);
        }


        // OnItemTriggered goes to this object and all children by message, so receivers need no
        // reference to this item.
        Notify("OnItemTriggered");
    }

    /* Make the menu know that this item is currently selected */
    public virtual void Select()
    {

        BaseMenuScreen parentMenu = _ParentScreen as BaseMenuScreen;

        // An owning PlayerReadyUp takes priority; the menu screen is only told when there is none.
        if (_ReadyUp != null)
        {
            _ReadyUp.CurrentSelectedItem = this;
        }
        else if (parentMenu != null)
        {
            
            parentMenu.SelectedMenuItem = this;
        }
    }

    /* Make the menu know that this item is no longer selected */
    public virtual void UnSelect()
    {
        // Unselecting only removes the highlight; nothing is told that the item is no longer
        // selected.
        Unhighlight();
    }

    /* Set highlight to true and notify subscribers */
    public virtual void Highlight()
    {
        _Highlighted = true;
        Notify("OnHighlight");
    }

    /* reset internal vars that would need to be reset on cross screen selection changes */
    public virtual void Unhighlight()
    {
        _Highlighted = false;
        Notify("OnUnhighlight");
    }

    /* called when a widget needs to be reset to its orifginal scale and anims */
    public virtual void Reset()
    {
        iTween.Stop(gameObject);
        Notify("OnReset");
    }

    #endregion

    /* Helper method to notify subscribers of this object */
    protected void Notify(string methodName)
    {
        if (methodName == null)
            return;

        // Missing receivers are allowed, so items may carry any mix of handlers.
        BroadcastMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }
}
