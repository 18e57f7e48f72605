/*
 * Base for each setting row in a player slot. It finds the owning ready-up slot in the parent
 * hierarchy, copies that slot's player index, and draws the direction arrows in the player's
 * current body colour. Subclasses override Setup, Reset, RemoveSettings and the add/remove hooks
 * to reserve and release their shared settings.
 */
using UnityEngine;

public class PlayerSettingsItem : HorizontalSelector
{
    [SerializeField]
    protected Player _DummyObject;
    /// <summary>
    /// Exposed through Order for callers that sort the rows.
    /// </summary>
    [SerializeField]
    private int _Order;
    [SerializeField]
    private PlayerSettingsType _ItemType;

    protected int _PlayerIndex;
    protected PlayerReadyUp _ParentSelectItem;
    private MenuItemHighlight _HighlightItem;
    protected bool _UseSavedInfo;
    protected bool _SavePreviousState;

    protected MenuItemHighlight HighlightItem
    {
        get
        {
            // Looked up once and then cached; a missing component is looked up again on the next
            // access.
            return _HighlightItem ?? (_HighlightItem = GetComponent<MenuItemHighlight>());
        }
    }

    protected PlayerReadyUp ParentSelectItem
    {
        get
        {
            return _ParentSelectItem ?? (_ParentSelectItem = NGUITools.FindInParents<PlayerReadyUp>(gameObject));
        }
    }

    public int Order
    {
        get
        {
            return _Order;
        }
    }

    public PlayerSettingsType ItemType
    {
        get
        {
            return _ItemType;
        }
    }

    protected virtual void OnEnable()
    {
        // Searched again on every enable instead of using the cached value, so a reparented row
        // finds its new slot.
        _ParentSelectItem = NGUITools.FindInParents<PlayerReadyUp>(gameObject);

        if (ParentSelectItem != null)
        {
            _PlayerIndex = ParentSelectItem.PlayerIndex;
        }

        SetArrowStates(false);
    }

    /// <summary>
    /// Needs a PlayerReadyUp ancestor, because the index is read without a null check.
    /// </summary>
    public virtual void Setup()
    {
        _PlayerIndex = ParentSelectItem.PlayerIndex;
    }

    public virtual void RemoveSettings() { }

    public virtual void Reset(bool keepSettings)
    {
        _SavePreviousState = false;
    }

    public void ResetHighlight()
    {
        HighlightItem.SetToUnhighlight();
    }

    public void SetToUseSavedInfo()
    {
        _UseSavedInfo = true;
    }

    public void TempHide()
    {
        _SavePreviousState = true;
    }

    public void HighlightDirectionalArrow(PlayerSettingsItemDirection direction)
    {
        // The arrow is lit in the body colour stored in this player's settings, not in the row's
        // own choice.
        PlayerColors color = PlayerSettingsContainer.GetPlayerSettings(_PlayerIndex)._Color;
        SetArrowHighlightState(direction, color.bodyColor);
    }

    public virtual void OnPlayerAdd()
    {
    }

    public virtual void OnPlayerRemove()
    {
        _UseSavedInfo = false;
    }
}
