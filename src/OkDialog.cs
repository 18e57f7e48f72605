/*
 * Single-button dialog. Pressing Ok marks the context args as Ok and hides the dialog, so
 * OnClosedEvent listeners receive that result.
 */
using UnityEngine;

public class OkDialog : ModalDialog
{
    [SerializeField]
    private MenuItemBase _OkButton;

    public OkDialog()
        : base()
    { }

    protected override void Awake()
    {
        _OkButton.ItemTriggeredEvent += new MenuItemEvent(OkButtonTriggered);
        base.Awake();
    }

    private void OkButtonTriggered(MenuItemBase item)
    {
        _ContextArgs.EventType = DialogEventType.Ok;
        this.Hide(_ContextArgs);
    }
}
