/*
 * Shared colour-picking logic for player slots. Colours come from the shared PlayerColorContainer,
 * so a slot can step through them and release them on reset without two slots ending up with the
 * same one. Each chosen colour is written to the parent slot, the swatch sprite and the preview
 * dummy together.
 */
using UnityEngine;

public class BaseSelectColor : PlayerSettingsItem
{
    [SerializeField]
    protected UISprite _ColorSprite;
    /// <summary>
    /// The colour currently held from the container; it is null until one is picked or after a
    /// release.
    /// </summary>
    protected PlayerColors _CurrentColor;
    protected int _CurrentIndex = -1;

    private void OnDisable()
    {
        // Marks that state should be kept once the selector is disabled; Reset clears it again.
        _SavePreviousState = true;
    }

    public override void OnPlayerRemove()
    {
        base.OnPlayerRemove();
    }

    /// <summary>
    /// Picks and applies a colour. With direction None, the current colour is kept if this slot is
    /// the only one holding it. Otherwise, for example when another slot took the colour meanwhile
    /// or none is held yet, None is treated as Right and the container's next colour is used.
    /// Nothing is applied if the container returns null.
    /// </summary>
    protected void ChangeColor(PlayerSettingsItemDirection direction)
    {
        if (ParentSelectItem != null)
        {
            PlayerColors color = null;
            bool useOldColor = false;

            // The check is done only for None; Left and Right always move to a new colour.
            if (direction == PlayerSettingsItemDirection.None
                && PlayerColorContainer.IsOnlySlotWithColor(ParentSelectItem, _CurrentColor))
            {
                color = _CurrentColor;
                useOldColor = true;
            }

            if (!useOldColor
                || (useOldColor && color == null))
            {
                if (direction == PlayerSettingsItemDirection.None)
                {
                    direction = PlayerSettingsItemDirection.Right;
                }

                color = PlayerColorContainer.SelectNextColor(direction, _CurrentColor);
            }


            if (color != null)
            {
                _CurrentColor = color;
                ParentSelectItem.SetItemColor(color);
                SetColorSprite(color);
                SetDummyPlayerColor(color);
            }
        }

        // Runs even without a parent slot. A None that was turned into Right highlights the right
        // arrow.
        HighlightDirectionalArrow(direction);
    }

    protected override void OnHighlight()
    {
        base.OnHighlight();
    }

    protected void SetDummyPlayerColor(PlayerColors color)
    {
        if (_DummyObject != null)
        {
            _DummyObject.ChangeColor(color);
            // Costumes are initialised again after the colour change, for this slot's player
            // index.
            _DummyObject.InitializeCostumes(_PlayerIndex);
        }
    }

    protected void SetColorSprite(PlayerColors color)
    {
        if (_ColorSprite != null)
        {
            _ColorSprite.color = color.bodyColor;
        }
    }

    public override void Reset(bool keepSettings)
    {
        // The colour is kept when settings are kept, so the slot still owns it afterwards.
        if (_CurrentColor != null
            && !keepSettings)
        {
            PlayerColorContainer.ReleaseColor(_CurrentColor);
            _CurrentColor = null;
        }

        base.Reset(keepSettings);
    }
}
