/*
 * Two-button dialog. Yes and No each write their result into the context args and hide the dialog,
 * so OnClosedEvent listeners can tell which was chosen. The handlers are attached in Awake before
 * the base Awake runs.
 */
using UnityEngine;

public class YesNoDialog : ModalDialog
{
    [SerializeField]
    private MenuItemBase _YesButton;

    [SerializeField]
    private MenuItemBase _NoButton;

    public YesNoDialog()
        : base()
    { }

    protected override void Awake()
    {
        _YesButton.ItemTriggeredEvent += new MenuItemEvent(YesButtonTriggered);
        _NoButton.ItemTriggeredEvent += new MenuItemEvent(NoButtonTriggered);
        base.Awake();
    }

    private void YesButtonTriggered(MenuItemBase item)
    {
        _ContextArgs.EventType = DialogEventType.Yes;
        this.Hide(_ContextArgs);
    }

    private void NoButtonTriggered(MenuItemBase item)
    {
        _ContextArgs.EventType = DialogEventType.No;
        this.Hide(_ContextArgs);
    }
}
