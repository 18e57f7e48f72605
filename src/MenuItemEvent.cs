/// <summary>
/// Handler signature for menu item events, given the item involved.
/// </summary>
public delegate void MenuItemEvent(MenuItemBase item);
