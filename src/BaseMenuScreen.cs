using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen with a navigable menu: its items register here, the menu controls move the selection
/// with their axes and trigger the selected item, and back goes to ExitStatePressed.
/// </summary>
public class BaseMenuScreen : BaseScreen
{
    protected MenuItemBase selectedMenuItem;

    private List<MenuItemBase> _MenuItems = new List<MenuItemBase>();

    /// <summary>
    /// Kept apart from selectedMenuItem, which subclasses may set directly, so the old highlight is
    /// still cleared.
    /// </summary>
    private MenuItemBase _HighlightedItem;

    /// <summary>
    /// The previous item is unhighlighted and the new one highlighted, so only one item shows as
    /// selected.
    /// </summary>
    public MenuItemBase SelectedMenuItem
    {
        get { return selectedMenuItem; }
        set
        {
            if (_HighlightedItem != null && _HighlightedItem != value)
            {
                _HighlightedItem.Unhighlight();
            }

            selectedMenuItem = value;
            _HighlightedItem = value;

            if (selectedMenuItem == null)
            {
                return;
            }

            if (!selectedMenuItem.Highlighted)
            {
                selectedMenuItem.Highlight();
            }

            // Changer items report the item they move to, so the selection follows them.
            MenuItemChanger itemChanger = selectedMenuItem.GetComponent<MenuItemChanger>();
            if (itemChanger != null)
            {
                itemChanger.SetOnItemChangedAction(ItemChanged);
            }
        }
    }

    public void RegisterMenuItem(MenuItemBase item)
    {
        if (item != null && !_MenuItems.Contains(item))
        {
            _MenuItems.Add(item);
        }
    }

    /// <summary>
    /// The first item of the menu is chosen at setup, so screens that unselect the current item
    /// before their first entry find one.
    /// </summary>
    public override void InitializeState()
    {
        if (selectedMenuItem == null)
        {
            selectedMenuItem = GetFirstMenuItem();
        }

        base.InitializeState();
    }

    /// <summary>
    /// The item selected when the screen was left is kept while it is still shown; otherwise the
    /// first shown item is selected.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        MenuItemBase item = selectedMenuItem;
        if (item == null || !item.gameObject.activeInHierarchy)
        {
            item = GetFirstMenuItem();
        }

        if (item != null)
        {
            SelectedMenuItem = item;
        }
    }

    /// <summary>
    /// While a platform overlay is up, the menu takes no input; the changers still check it
    /// themselves.
    /// </summary>
    public override void UpdateState()
    {
        if (!PlatformOverlayController.IsOverlayOn)
        {
            if (!DisableNotify)
            {
                UpdateMenuItems();
            }

            if (IsMenuButtonPressed(control => control.CheckBackButton()))
            {
                BackPressed();
            }
        }

        base.UpdateState();
    }

    /// <summary>
    /// Back first ends the editing of the current item; only then does it leave the screen. While a
    /// state changer of the screen is switched off (a list open over it), the screen stays.
    /// </summary>
    private void BackPressed()
    {
        if (IsCurrentItemActive && selectedMenuItem != null)
        {
            selectedMenuItem.ItemTriggered();
            return;
        }

        if (System.Array.Exists(GetComponentsInChildren<ScreenStateChanger>(), changer => !changer.IsActive))
        {
            return;
        }

        ExitStatePressed();
    }

    /// <summary>
    /// Only the first control with vertical input, and the first with horizontal input, counts. An
    /// item being edited keeps the selection, so only horizontal input reaches it.
    /// </summary>
    private void UpdateMenuItems()
    {
        int vertMultiplier = 0;
        int horMultiplier = 0;

        foreach (IPlayerControl control in menuControls)
        {
            float amount = 0.0f;
            if (control.CheckMenuVerticalAxis(out amount))
            {
                vertMultiplier = ClampAxis(amount);
                break;
            }
        }

        foreach (IPlayerControl control in menuControls)
        {
            float amount = 0.0f;
            if (control.CheckMenuHorizontalAxis(out amount))
            {
                horMultiplier = ClampAxis(amount);
                break;
            }
        }

        if (vertMultiplier != 0 && !IsCurrentItemActive)
        {
            Notify(selectedMenuItem, vertMultiplier > 0 ? KeyCode.UpArrow : KeyCode.DownArrow);
        }

        if (horMultiplier != 0)
        {
            Notify(selectedMenuItem, horMultiplier > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
        }

        if (selectedMenuItem != null)
        {
            selectedMenuItem.UpdateItem(menuControls, true);
        }
    }

    private void Notify(MenuItemBase item, KeyCode key)
    {
        if (item != null)
        {
            item.gameObject.SendMessage("OnSelect", key, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ItemChanged(MenuItemBase menuItem)
    {
        SelectedMenuItem = menuItem;
    }

    /// <summary>
    /// The first item of the first shown linker, else the first shown registered item; null when
    /// the menu shows none.
    /// </summary>
    protected MenuItemBase GetFirstMenuItem()
    {
        foreach (MenuItemLinker linker in GetComponentsInChildren<MenuItemLinker>())
        {
            MenuItemBase item = linker.GetFirstMenuItem();
            if (item != null)
            {
                return item;
            }
        }

        _MenuItems.RemoveAll(item => item == null);
        return _MenuItems.Find(item => item.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Stick values beyond 0.75 either way count as a step; anything smaller is no input.
    /// </summary>
    private static int ClampAxis(float multiplier)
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
