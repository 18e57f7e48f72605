/*
 * Carries a dialog's fixed context plus an event type that dialogs set just before closing.
 */
using System;

public class DialogEventArgs : EventArgs
{
    public DialogEventArgs(System.Enum context)
    {
        DialogContext = context;
    }

    public System.Enum DialogContext { get; private set; }
    public DialogEventType EventType { get; set; }
}
