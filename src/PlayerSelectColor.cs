/*
 * Colour selector for human slots. The left and right arrows step through free colours with a
 * sound, and a newly added player gets the next colour to the right. On enable the slot keeps its
 * colour if no one else has it, or else takes a new one.
 */
using UnityEngine;

public class PlayerSelectColor : BaseSelectColor
{
    private void OnSelect(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.RightArrow:
                SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_AdjustCostumeOrColour", 0.5f, false);
                ChangeColor(PlayerSettingsItemDirection.Right);
                break;
            case KeyCode.LeftArrow:
                SingletonBase<SFXManager>.Instance.PlaySound("SFX_UI_AdjustCostumeOrColour", 0.5f, false);
                ChangeColor(PlayerSettingsItemDirection.Left);
                break;
        }
    }

    public override void Setup()
    {
        base.Setup();
    }

    public override void OnPlayerAdd()
    {
        ChangeColor(PlayerSettingsItemDirection.Right);
        base.OnPlayerAdd();
    }

    public override void OnPlayerRemove()
    {
        base.OnPlayerRemove();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ChangeColor(PlayerSettingsItemDirection.None);
        // This runs after the base OnEnable and the colour choice, clearing the flag that
        // OnDisable set.
        _SavePreviousState = false;
    }
}
