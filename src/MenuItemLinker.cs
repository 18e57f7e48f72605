/*
 * Wires up and down navigation between the MenuItemChanger children of this object. FindMenuItems
 * collects them, orders them top to bottom by world height, drops those the current version or
 * platform disallows and estimates the list height. LinkMenuItems then sets each item's OnUpItem
 * and OnDownItem, wrapping last to first when circular linking is on. Awake links once, and
 * LinkMenuItems can be called again to relink after the children change.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Links the Menu Items in the current Hierarchy
/// </summary>
public class MenuItemLinker : MonoBehaviour
{
    #region Fields
    private LinkedList<MenuItemChanger> _Items = new LinkedList<MenuItemChanger>();

    /// <summary>
    /// When set and a ScrollableList is present, whether the list scrolls decides circular linking
    /// and overrides _AllowCircularLink.
    /// </summary>
    [SerializeField]
    private bool _ForceAllowCircularCheck;

    [SerializeField]
    private bool _AllowCircularLink = true;
    
    private float _TotalListHeight;
    #endregion

    #region Public Methods
    private void Awake()
    {
        LinkMenuItems();
    }
    
    /// <summary>
    /// Links the menu items.
    /// </summary>
    public void LinkMenuItems()
    {
        FindMenuItems();

        if (_Items.Count == 0)
        {
            return;
        }
        var currentItemNode = _Items.First;

        ScrollableList scrollableList = GetComponent<ScrollableList>();
        if (scrollableList != null && _ForceAllowCircularCheck)
        {
            // A list that scrolls gets no wraparound, and one that fits gets it.
            _AllowCircularLink = !scrollableList.IsScrollable(_TotalListHeight);
        }

        foreach (var currentItem in _Items)
        {
            // A single item is never linked to itself, because it takes the branch below and has
            // no neighbours.
            if (_Items.Count > 1 && _AllowCircularLink)
            {
                currentItem.OnDownItem = GetMenuBaseComponent(CircularLinkedList.NextOrFirst(currentItemNode));
                currentItem.OnUpItem = GetMenuBaseComponent(CircularLinkedList.PreviousOrLast(currentItemNode));
            }
            else
            {
                // End items get a null neighbour: for items A, B, C top to bottom, A has no up
                // item and C has no down item.
                var nextForwardItem = currentItemNode.Next;
                var nextBackwardItem = currentItemNode.Previous;

                currentItem.OnDownItem = nextForwardItem == null ? null : GetMenuBaseComponent(nextForwardItem);
                currentItem.OnUpItem = nextBackwardItem == null ? null : GetMenuBaseComponent(nextBackwardItem);
            }

            currentItemNode = currentItemNode.Next;
        }
    }
    #endregion

    #region Private Methods
    private void FindMenuItems()
    {
        List<MenuItemChanger> items = new List<MenuItemChanger>(GetComponentsInChildren<MenuItemChanger>());
        _Items.Clear();

        items.Sort((a, b) =>
        {
            // Comparing b to a sorts by descending y, so the highest item comes first.
            return b.transform.position.y.CompareTo(a.transform.position.y);
        });

        items = TrimMenuList(items);

        _TotalListHeight = GetTotalListHeight(items);

        foreach (var item in items)
        {
            _Items.AddLast(item);
        }
    }

    private static List<MenuItemChanger> TrimMenuList(List<MenuItemChanger> items)
    {
        // The first restriction component found decides, checked in the order demo, platform,
        // Windows-only; items with none of them are kept.
        items = items.Where(item => 
        {
            DemoMenuItem demoItem = item.GetComponent<DemoMenuItem>();
            if (demoItem != null)
            {
                return DemoManager.IsItemAllowedInCurrentGameType(demoItem.AllowedGameVersions);
            }
            
            PlatformMenuItem platformMenuItem = item.GetComponent<PlatformMenuItem>();
            if (platformMenuItem != null)
            {
                return platformMenuItem.IsAllowedOnCurrentPlatform();
            }
            
            WindowsOnlyItem windowsOnlyItem = item.GetComponent<WindowsOnlyItem>();
            if (windowsOnlyItem != null)
            {
                return windowsOnlyItem.IsAllowedOnPlatform();
            }
            
            return true;
        }).ToList();

        return items;
    }

    private float GetTotalListHeight(List<MenuItemChanger> items)
    {
        if (items.Count > 1)
        {
            // Takes the spacing of the first two items as the step for the whole list, so three
            // items 40 apart give 120.
            var deltaItemHeight = Mathf.Abs(items[0].transform.localPosition.y - items[1].transform.localPosition.y);
            return deltaItemHeight * items.Count;
        }

        return 0.0f;
    }
    
    private MenuItemBase GetMenuBaseComponent(LinkedListNode<MenuItemChanger> itemChangerNode)
    {
        return itemChangerNode.Value.GetComponent<MenuItemBase>();
    }
    #endregion

    public MenuItemBase GetFirstMenuItem()
    {
        return (_Items == null || _Items.Count == 0) ? null : _Items.First.Value.GetComponent<MenuItemBase>();
    }
}
