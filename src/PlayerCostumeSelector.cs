/*
 * Lets a player cycle one costume part, head or body, for their slot. On enable it starts from the
 * costume stored in the slot's settings; each left or right press asks the costume catalogue for
 * the neighbouring piece. The result is applied to the preview dummy, stored in the player
 * settings and shown by a localised name label.
 */
using UnityEngine;

public class PlayerCostumeSelector : PlayerSettingsItem
{
    [SerializeField]
    private CostumePartType _CostumeType;
    [SerializeField]
    private UILabel _CostumeLabel;

    /// <summary>
    /// The costume being shown. The costume catalogue steps it in place through a ref parameter.
    /// </summary>
    private CostumeData costume;

    private void OnSelect(KeyCode key)
    {
        // The sound plays for any key, even ones the switch below ignores.
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_AdjustCostumeOrColour", 0.5f, false);
        switch (key)
        {
            case KeyCode.RightArrow:

                ChangeCostume(PlayerSettingsItemDirection.Right);
                break;
            case KeyCode.LeftArrow:
                ChangeCostume(PlayerSettingsItemDirection.Left);
                break;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (_CostumeType == CostumePartType.Head)
        {
            // A head costume equal to the AI costume is reset first, so a human slot doesn't start
            // wearing it; the head costume is then read again after the reset.
            if (ParentSelectItem.Settings._HeadCostume == Costumes.GetAICostume())
            {
                PlayerSettingsContainer.ResetPlayerCostumes(_PlayerIndex);
            }

            costume = ParentSelectItem.Settings._HeadCostume;
        }
        else
        {
            costume = ParentSelectItem.Settings._BodyCostume;
        }

        // None shows the stored costume rather than stepping to another one.
        ChangeCostume(PlayerSettingsItemDirection.None);
    }

    private void ChangeCostume(PlayerSettingsItemDirection direction)
    {
        if (_DummyObject != null
            && Costumes.GetCostumeData(_CostumeType, direction, ref costume))
        {
            _DummyObject.SetCostumePiece(costume);
            PlayerSettingsContainer.SetCostume(_PlayerIndex, costume, _CostumeType);

            if (_CostumeLabel != null)
            {
                _CostumeLabel.text = Localization.Get(GetTitleKey(costume));
            }
        }

        HighlightDirectionalArrow(direction);
    }

    /// <summary>
    /// Builds the localisation key from the title. "None" maps to "Costume_None". Any other title
    /// has its spaces and square brackets removed, so "Top Hat [Red]" becomes "Costume_&lt;costume
    /// type&gt;_TopHatRed".
    /// </summary>
    private string GetTitleKey(CostumeData costume)
    {
        if (costume.Title == "None")
        {
            return "Costume_None";
        }

        char[] characters = new char[] { ' ', '[', ']' };

        string stripped = StringFormatter.StripCharacters(costume.Title, characters);
        return "Costume_" + costume.CostumeType + "_" + stripped;
    }

    protected override void OnHighlight()
    {
        base.OnHighlight();
    }

    public override void Reset(bool keepSettings)
    {
        HighlightItem.SetToUnhighlight();

        base.Reset(keepSettings);
    }
}
