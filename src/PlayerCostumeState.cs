/*
 * Costume screen for a slot. Show turns on either the team selector or the plain colour selector,
 * sets up the one shown and runs the base Show. It then relinks the menu navigation and moves the
 * selection onto that selector. The team selector is used only in team mode outside challenge
 * mode.
 */
using UnityEngine;

public class PlayerCostumeState : BaseReadyUpState
{
    [SerializeField]
    private MenuItemBase _ColorSelector;
    [SerializeField]
    private MenuItemBase _TeamColorSelector;
    [SerializeField]
    private MenuItemLinker _Linker;

    public override void Show()
    {
        MenuItemBase colorSelector;

        if (PlayerSettingsContainer.IsInTeamMode && !SingletonBase<PlayerOptions>.Instance.IsInChallengeMode)
        {
            colorSelector = _TeamColorSelector;
            _ColorSelector.gameObject.SetActive(false);
            _TeamColorSelector.gameObject.SetActive(true);
        }
        else
        {
            colorSelector = _ColorSelector;
            _ColorSelector.gameObject.SetActive(true);
            _TeamColorSelector.gameObject.SetActive(false);
        }

        // Setup runs before base.Show, so the selector has reserved its colour before the screen's
        // items appear.
        PlayerSettingsItem selector = colorSelector.GetComponent<PlayerSettingsItem>();
        if (selector != null)
        {
            selector.Setup();
        }
        base.Show();

        // The links are rebuilt after the selector swap, so navigation skips the inactive one.
        _Linker.LinkMenuItems();
        // base.Show may have restored an earlier selection; it is unhighlighted before the colour
        // selector replaces it, so two items are not left highlighted.
        ResetParentSelectedItem();

        _ParentItem.CurrentSelectedItem = colorSelector;
    }

    private void ResetParentSelectedItem()
    {
        if (_ParentItem.CurrentSelectedItem != null)
        {
            _ParentItem.CurrentSelectedItem.Unhighlight();
        }
    }
}
