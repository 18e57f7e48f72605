using UnityEngine;
using System;

/// <summary>
/// Moves selection from its item to the linked neighbour for the arrow pressed.
/// </summary>
public class MenuItemChanger : MonoBehaviour
{
    /* Member holding reference to item to select when 'A' is pressed*/
    [SerializeField]
    private MenuItemBase onSelectItem;

    /* Member holding reference to item to select when 'Up' is pressed*/
    [SerializeField]
    private MenuItemBase onUpItem;

    /* Member holding reference to item to select when 'Down' is pressed*/
    [SerializeField]
    private MenuItemBase onDownItem;

    /* Member holding reference to item to select when 'Right' is pressed*/
    [SerializeField]
    private MenuItemBase onRightItem;
    
    /* Member holding reference to item to select when 'Left' is pressed*/
    [SerializeField]
    private MenuItemBase onLeftItem;

	private float previousVerticalAxis;

	public MenuItemBase OnDownItem		{
		get { return onDownItem; }
		set { onDownItem = value; }
	}

	public MenuItemBase OnUpItem		{
		get { return onUpItem; }
		set { onUpItem = value; }
	}

	public MenuItemBase OnLeftItem		{
		get { return onLeftItem; }
		set { onLeftItem = value; }
	}

	public MenuItemBase OnRightItem		{
		get { return onRightItem; }
		set { onRightItem = value; }
	}

    public bool DisableMoveSelection{get; set;}

    /* Member holding reference to base menu item */
    private MenuItemBase menuitem;

    private Action<MenuItemBase> onItemChanged;

    #region on lifetime events

    void Start()
    {
        GetBaseMenuItem();
    }

    #endregion

    #region Helpers

    private void GetBaseMenuItem()
    {
        if (menuitem == null)
        {
            menuitem = GetComponent<MenuItemBase>();
        }
    }

    #endregion

	#region Click events

    /* Method responsible for transfering focus to the next item in the menu */
    private void OnSelect(KeyCode key)
    {
        // The lookup is repeated in case a key arrives before Start has run.
        GetBaseMenuItem();

        // OnKey is broadcast before the checks, so children receive keys even when moving is
        // disabled or the item is not highlighted.
        BroadcastMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);

        if (menuitem == null || DisableMoveSelection)
            return;

        // Only the highlighted item moves selection, so one key press moves it once.
        if (menuitem.Highlighted)
        {
            switch (key)
            {
                case KeyCode.DownArrow:
                    SwitchSelectedMenuItem(onDownItem);
                    break;
                case KeyCode.UpArrow:
                    SwitchSelectedMenuItem(onUpItem);
                    break;
                case KeyCode.RightArrow:
                    SwitchSelectedMenuItem(onRightItem);
                    break;
                case KeyCode.LeftArrow:
                   SwitchSelectedMenuItem(onLeftItem);
                    break;
            }
        }
    }

    private void SwitchSelectedMenuItem(MenuItemBase targetItem)
    {
        // Only change if we are switching to another object
        if (menuitem != null && targetItem != null)
        {
            if (onItemChanged != null)
            {
                // The callback fires before the selection actually changes.
                onItemChanged(targetItem);
            }
            menuitem.UnSelect();
            targetItem.Select();

            SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_Paintstroke", 1f, false);
        }
    }

	#endregion

    public void SetOnItemChangedAction(Action<MenuItemBase> itemChangedAction)
    {
        onItemChanged = itemChangedAction;
    }
}
