/*
 * Horizontal menu entry that contains a row of SelectableMenuItem children. Left and right step
 * currentIndex within the list without wrapping, moving the highlight and playing a click.
 * Triggering the group commits the highlighted child as activeItem, triggers it and unselects the
 * rest. Highlight restores the index from whichever child reports IsCurrentItem. Reset selects
 * activeItem, or the first child, and hides every other child's sprites.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HorizontalMenuGroup : HorizontalMenuItem
{
    [SerializeField]
    protected List<SelectableMenuItem> menuItems;

    public SelectableMenuItem ActiveItem
    {
        get
        {
            return currentlySeletedItem;
        }

        set
        {
            activeItem = value;
            SetActiveItem();
        }
    }

    [SerializeField]
    SelectableMenuItem activeItem;
    SelectableMenuItem currentlySeletedItem;

    int currentIndex;

    public override void ItemTriggered()
    {
        base.ItemTriggered();

        if (currentlySeletedItem != null)
        {
            activeItem = currentlySeletedItem;
            currentlySeletedItem.ItemTriggered();
        }

        // When no child is highlighted, this loop unselects every child.
        foreach (SelectableMenuItem item in menuItems)
        {
            if (item != currentlySeletedItem)
            {
                item.UnSelect();
            }
        }
    }

    public override void Highlight()
    {
        int len = menuItems.Count;
        for (int i = 0; i < len; i++)
        {
            // Only the first child with IsCurrentItem is used; if none has it, currentIndex keeps
            // its previous value and SetActiveItem is not called.
            if (menuItems[i].IsCurrentItem)
            {
                currentIndex = i;
                SetActiveItem();
                break;
            }
        }
        base.Highlight();
    }

    public override void Unhighlight()
    {
        foreach (SelectableMenuItem menuItem in menuItems)
        {
            menuItem.Unhighlight();
        }

        base.Unhighlight();
    }

    protected override void IncrementIndex()
    {
        // At the ends the index stays put: with three children, index 2 ignores a further right
        // press and plays no sound.
        if (currentIndex < menuItems.Count - 1)
        {
            currentIndex++;
            SetActiveItem();
        }
        base.IncrementIndex();
    }

    protected override void DecrementIndex()
    {
        if (currentIndex > 0)
        {
            currentIndex--;
            SetActiveItem();
        }

        base.DecrementIndex();
    }

    void SetActiveItem()
    {
        if (menuItems != null)
        {
            if (currentlySeletedItem != null)
            {
                currentlySeletedItem.Unhighlight();
            }
            // Needs currentIndex in range. The previous child is unhighlighted first, so this path
            // leaves a single highlighted child.
            currentlySeletedItem = menuItems[currentIndex];
            currentlySeletedItem.Highlight();

            SFXManager.Instance.PlaySound("SFX_UIclick", 1f, false);
        }
    }

    public override void Reset()
    {
        if (activeItem == null)
        {
            activeItem = menuItems[0];
        }

        if (activeItem != null)
        {
            activeItem.Select();
        }

        foreach (SelectableMenuItem menuItem in menuItems)
        {
            if (menuItem != activeItem)
            {
                menuItem.HideSprites();
            }
        }

        base.Reset();
    }
}
