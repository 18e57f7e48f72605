/*
 * Shows and hides an overlay panel by setting its alpha. While open, it turns player menu-axis
 * input into arrow-key OnSelect messages for the highlighted menu item. Show activates the object,
 * makes it fully opaque and marks it open. Hide makes it transparent, marks it closed and passes
 * the stored event args to OnClosedEvent listeners. SetSelectedMenuItem moves the highlight, and
 * for items carrying a MenuItemChanger it registers a callback so that a change re-selects through
 * the same path.
 */
using UnityEngine;

using System;

public class BaseOverlayScreen : MonoBehaviour
{
    [SerializeField]
    protected MenuItemBase _DefaultItem;

    protected MenuItemBase _SelectedMenuItem;
    private bool _IsOpen;

    private DialogEventArgs _CurrentEventArgs;

    public event Action<DialogEventArgs> OnClosedEvent;

    private UIPanel _WindowPanel;
    /// <summary>
    /// Fetches the UIPanel on first use if it is not cached yet, so alpha can be set even when this
    /// runs before Awake.
    /// </summary>
    private UIPanel WindowPanel
    {
        get { return _WindowPanel ?? (_WindowPanel = GetComponent<UIPanel>()); }
    }

    protected virtual void Awake()
    {
        _WindowPanel = GetComponent<UIPanel>();
        SetPanelAlphaValue(0f);
    }

    public virtual void Show()
    {
        this.gameObject.SetActive(true);
        SetPanelAlphaValue(1.0f);
        OnPanelShowComplete();
    }

    public virtual void Hide(DialogEventArgs eventArgs)
    {
        SetPanelAlphaValue(0f);
        // Stored before OnPanelHideComplete so that listeners receive the args passed to this
        // call.
        _CurrentEventArgs = eventArgs;
        OnPanelHideComplete();
    }

    private void PanelAlphaUpdate(float value)
    {
        SetPanelAlphaValue(value);
    }
    private void SetPanelAlphaValue(float value)
    {
        WindowPanel.alpha = value;
    }

    private void OnPanelShowComplete()
    {
        _IsOpen = true;
    }

    private void OnPanelHideComplete()
    {
        _IsOpen = false;

        if (OnClosedEvent != null)
        {
            OnClosedEvent(_CurrentEventArgs);
        }
    }

    /// <summary>
    /// Expects a non-null item, because Highlight is called on it unconditionally. The previous
    /// item is unhighlighted first, so only one item stays highlighted.
    /// </summary>
    protected void SetSelectedMenuItem(MenuItemBase menuItem)
    {
        if (_SelectedMenuItem != null)
        {
            _SelectedMenuItem.Unhighlight();
        }

        _SelectedMenuItem = menuItem;

        _SelectedMenuItem.Highlight();

        // Attach listener in case item is a MenuItemChanger
        MenuItemChanger itemChanger = _SelectedMenuItem.GetComponent<MenuItemChanger>();
        if (itemChanger != null)
        {
            // When the changer reports a new item, it calls ItemChanged, which re-enters this
            // method and moves the highlight to that item.
            itemChanger.SetOnItemChangedAction(ItemChanged);
        }
    }

    private void ItemChanged(MenuItemBase menuItem)
    {
        SetSelectedMenuItem(menuItem);
    }

    protected void Update()
    {
        if (!_IsOpen) return;

        UpdateMenuItems();
    }

    protected void UpdateMenuItems()
    {
        // Only the first control reporting vertical input is used. For example, a reading of 0.8
        // clamps to 1 and becomes UpArrow, while 0.5 reports input but clamps to 0, ends the
        // search and sends nothing.
        var vertMultiplier = 0;
        foreach (IPlayerControl control in PlayerControlManager.PossiblePlayerControls)
        {
            float amount = 0.0f;
            if (control.CheckMenuVerticalAxis(out amount))
            {
                vertMultiplier += ClampAxis(amount);
                break;
            }
        }

        var horMultiplier = 0;
        foreach (IPlayerControl control in PlayerControlManager.PossiblePlayerControls)
        {
            var amount = 0.0f;
            if (control.CheckMenuHorizontalAxis(out amount))
            {
                horMultiplier += ClampAxis(amount);
                break;
            }
        }

        if (vertMultiplier != 0)
        {
            // Positive vertical maps to UpArrow and positive horizontal to RightArrow. Both a
            // vertical and a horizontal message can be sent in the same frame.
            var vertInput = (vertMultiplier > 0 ? KeyCode.UpArrow : KeyCode.DownArrow);
            if (_SelectedMenuItem != null)
            {
                Notify(_SelectedMenuItem.gameObject, "OnSelect", vertInput);
            }
        }

        if (horMultiplier != 0)
        {
            var horInput = (horMultiplier > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
            if (_SelectedMenuItem != null)
            {
                Notify(_SelectedMenuItem.gameObject, "OnSelect", horInput);
            }
        }

        if (_SelectedMenuItem != null)
        {
            _SelectedMenuItem.UpdateItem(PlayerControlManager.PossiblePlayerControls, true);
        }
    }

    public void Notify(GameObject go, string funcName, System.Object obj)
    {
        if (go != null)
        {
            // With DontRequireReceiver, items without an OnSelect method ignore the message
            // instead of logging an error.
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Returns 1 above 0.75, -1 below -0.75 and 0 otherwise, including exactly 0.75 or -0.75.
    /// </summary>
    private int ClampAxis(float multiplier)
    {
        if (multiplier > 0.75f)
        {
            return 1;
        }
        else if (multiplier < -0.75f)
        {
            return -1;
        }

        return 0;
    }
}
