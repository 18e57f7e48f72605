/*
 * Menu entry that flips an active flag on each trigger and reports the new state to its parent
 * screen. Left and right key messages become IncrementIndex and DecrementIndex calls, which do
 * nothing unless overridden.
 */
using UnityEngine;

public class HorizontalMenuItem : MenuItemBase
{
    [SerializeField]
    UILabel menuLabel;

    protected bool _IsActive;

    public override void ItemTriggered()
    {
        _IsActive = !_IsActive;

        _ParentScreen.CurrentItemTriggered(_IsActive);

        base.ItemTriggered();
    }

    void OnSelect(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.RightArrow:
                IncrementIndex();
                break;
            case KeyCode.LeftArrow:
                DecrementIndex();
                break;
        }
    }

    protected virtual void DecrementIndex()
    {
    }

    protected virtual void IncrementIndex()
    {
    }
}
