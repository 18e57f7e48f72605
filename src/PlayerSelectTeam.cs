/*
 * Lets a slot pick a team in team mode. Each team change takes a team colour from the shared
 * container and gives the previous one back. That colour, together with the team's primary colour,
 * is applied to the parent slot, the swatch and the preview dummy, and the team is written to the
 * player settings. Disabling the selector releases its colour.
 */
using UnityEngine;

public class PlayerSelectTeam : PlayerSettingsItem
{
    [SerializeField]
    private UISprite _ColorSprite;

    /// <summary>
    /// The team colour this slot holds from the container; it is compared and released through the
    /// container.
    /// </summary>
    private PlayerColors _CurrentColor;
    /// <summary>
    /// The starting team. The container may move it through the ref argument when it hands out a
    /// colour.
    /// </summary>
    private TeamColor _CurrentTeam = TeamColor.Red;

    private void OnSelect(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.RightArrow:
                SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_AdjustCostumeOrColour", 0.5f, false);
                ChangeTeam(PlayerSettingsItemDirection.Right);
                break;
            case KeyCode.LeftArrow:
                SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_AdjustCostumeOrColour", 0.5f, false);
                ChangeTeam(PlayerSettingsItemDirection.Left);
                break;
        }
    }

    public override void Setup()
    {
        base.Setup();

        // The first setup reserves a team colour; later setups reuse the one held, unless another
        // slot took it while this selector was disabled and had released it.
        if (_CurrentColor == null || !PlayerColorContainer.IsOnlySlotWithColor(ParentSelectItem, _CurrentColor))
        {
            PlayerColors color;
            // If no team colour is available, the selector keeps its previous state.
            if (PlayerColorContainer.TryGetTeamColor(ref _CurrentTeam, out color))
            {
                _CurrentColor = color;
                SetItemColor(_CurrentColor);
            }
        }
        else
        {
            SetItemColor(_CurrentColor);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected void ChangeTeam(PlayerSettingsItemDirection direction)
    {
        PlayerColors color;
        // The team is updated in place. Only on success is the new team saved and the old colour
        // released before the new one is adopted.
        if (PlayerColorContainer.ChangeTeamColor(ref _CurrentTeam, direction, out color))
        {
            PlayerSettingsContainer.SetTeam(_PlayerIndex, _CurrentTeam);

            PlayerColorContainer.RemoveTeamColor(_CurrentColor);
            _CurrentColor = color;
            SetItemColor(_CurrentColor);
        }

        HighlightDirectionalArrow(direction);
    }

    protected override void OnHighlight()
    {
        base.OnHighlight();
    }

    /// <summary>
    /// The parent slot and preview dummy get the player colour, while the swatch shows the team's
    /// primary colour.
    /// </summary>
    private void SetItemColor(PlayerColors color)
    {
        Color teamColor = PlayerColorContainer.GetPrimaryTeamColor(_CurrentTeam);
        ParentSelectItem.SetItemColor(color, teamColor);
        PlayerSettingsContainer.SetTeam(_PlayerIndex, _CurrentTeam);

        if (_ColorSprite != null)
        {
            _ColorSprite.color = teamColor;
        }

        if (_DummyObject != null)
        {
            _DummyObject.ChangeColor(color);
            _DummyObject.InitializeCostumes(_PlayerIndex);
        }
    }

    public override void RemoveSettings()
    {
        PlayerColorContainer.RemoveTeamColor(_CurrentColor);
        base.RemoveSettings();
    }

    private void OnDisable()
    {
        RemoveSettings();
    }
}
