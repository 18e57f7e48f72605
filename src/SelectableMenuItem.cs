/*
 * Menu entry with a highlight sprite and a selected sprite, shown by moving them onto the item's
 * world position and hidden by moving them to x of -1000. Select and UnSelect set IsCurrentItem,
 * which HorizontalMenuGroup reads to restore its highlighted child. Triggering selects the item
 * and then shows the highlight again.
 */
using UnityEngine;

public class SelectableMenuItem : MenuItemBase
{
    [SerializeField]
    UISprite highlightedSprite;

    [SerializeField]
    UISprite selectedSprite;

    public bool IsCurrentItem { get { return isCurrentItem; } }
    bool isCurrentItem;

    public override void Initialize()
    {
        HideSprites();
        base.Initialize();
    }

    public void HideSprites()
    {
        SetSpriteState(highlightedSprite, false);
        SetSpriteState(selectedSprite, false);
    }

    public override void ItemTriggered()
    {
        Select();
        SetSpriteState(highlightedSprite, true);
        base.ItemTriggered();
    }

    public override void Highlight()
    {
        SetSpriteState(highlightedSprite, true);
        base.Highlight();
    }

    public override void Unhighlight()
    {
        SetSpriteState(highlightedSprite, false);
        base.Unhighlight();
    }

    public override void Select()
    {
        isCurrentItem = true;
        // Selecting swaps the highlight sprite for the selected sprite; ItemTriggered restores the
        // highlight afterwards.
        SetSpriteState(highlightedSprite, false);
        SetSpriteState(selectedSprite, true);
    }

    public override void UnSelect()
    {
        isCurrentItem = false;
        SetSpriteState(selectedSprite, false);
    }

    void SetSpriteState(UISprite sprite, bool activeState)
    {
        if (sprite != null)
        {
            if (activeState)
            {
                sprite.transform.position = transform.position;
            }
            else
            {
                sprite.transform.position = new Vector3(-1000, 0, 0);
            }
        }
    }
}
