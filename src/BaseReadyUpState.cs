/*
 * Base for the screens a player slot moves through while readying up. Enter shows the screen: it
 * turns on its state objects, resets its menu items and restores the item that was selected when
 * the screen was last left. Exit and Suspended record that selected item before hiding, so it can
 * be restored later. SetParentItem must run before any of these, because they all go through the
 * parent slot.
 */
using System.Collections;
using UnityEngine;

public class BaseReadyUpState : BaseState
{
    [SerializeField]
    protected MenuItemBase _DefaultMenuItem;
    [SerializeField]
    private MenuItemBase[] _MenuItems;
    [SerializeField]
    private UIWidget _WidgetComponent;
    [SerializeField]
    protected GameObject[] _StateObjects;

    /// <summary>
    /// The slot that owns this screen; it also holds the shared current selection.
    /// </summary>
    protected PlayerReadyUp _ParentItem;
    /// <summary>
    /// The item to select on the next Show: the default item at first, then whatever was selected
    /// when the screen last exited or was suspended.
    /// </summary>
    private MenuItemBase _PreviousMenuItem;

    public void SetParentItem(PlayerReadyUp parentItem)
    {
        _ParentItem = parentItem;
        _PreviousMenuItem = _DefaultMenuItem;
    }

    public override void Enter()
    {
        Show();
        base.Enter();
    }

    public override void Resumed()
    {
        base.Resumed();
    }

    public override void Exit()
    {
        // Read before Hide so the selection still reflects this screen.
        _PreviousMenuItem = _ParentItem.CurrentSelectedItem;
        Hide();
        base.Exit();
    }

    public override void Suspended()
    {
        _PreviousMenuItem = _ParentItem.CurrentSelectedItem;
        Hide();
        base.Suspended();
    }

    public virtual void Show()
    {
        SetObjectsState(true);
        ResetMenuItems();

        // The previous selection is restored only when a default item is configured; screens
        // without one leave the parent's selection as it is.
        if (_DefaultMenuItem != null)
        {
            _ParentItem.CurrentSelectedItem = _PreviousMenuItem;
        }
    }

    public virtual void Hide()
    {
        SetObjectsState(false);
    }

    protected void ResetMenuItems()
    {
        StartCoroutine(DelayResetMenuItems());
    }

    /// <summary>
    /// Hides the paint-stroke child on every menu item except the one currently selected. Items
    /// without a PaintStroke are skipped.
    /// </summary>
    private IEnumerator DelayResetMenuItems()
    {
        // Because of this wait, the comparison sees the selection made by the rest of Show,
        // including subclass code that runs after base.Show.
        yield return new WaitForFixedUpdate();

        if (_MenuItems != null)
        {
            foreach (MenuItemBase item in _MenuItems)
            {
                if (item != _ParentItem.CurrentSelectedItem)
                {
                    PaintStroke paintStroke = item.GetComponentInChildren<PaintStroke>();

                    if (paintStroke == null)
                    {
                        continue;
                    }

                    paintStroke.Hide();
                }
            }
        }
    }

    protected void SetObjectsState(bool isEnabled)
    {
        StartCoroutine(DelaySetObjectsState(isEnabled));

        // An unassigned array just skips toggling, and null entries are skipped one by one.
        if (_StateObjects == null)
        {
            return;
        }

        foreach (GameObject stateObject in _StateObjects)
        {
            if (stateObject == null)
            {
                continue;
            }

            stateObject.SetActive(isEnabled);
        }
    }

    private IEnumerator DelaySetObjectsState(bool isEnabled)
    {
        yield return null;
    }

    /// <summary>
    /// Sets the highlight colour on every menu item that has a MenuItemHighlight. Null items and
    /// items without one are left alone.
    /// </summary>
    public void ChangeColor(Color highlightColor)
    {
        foreach (MenuItemBase menuItem in _MenuItems)
        {
            if (menuItem == null)
            {
                continue;
            }

            MenuItemHighlight highlight = menuItem.GetComponent<MenuItemHighlight>();
            if (highlight == null)
            {
                continue;
            }

            highlight.HightlightedColor = highlightColor;
        }
    }
}
