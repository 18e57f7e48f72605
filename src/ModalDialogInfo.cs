/*
 * Read-only description of a dialog: its type, its context, and title and description strings that
 * default to "Title" and "Description" when omitted.
 */
using System;

public class ModalDialogInfo
{
    public ModalDialogInfo(ModalDialogType dialogType, System.Enum context, string title = "Title", string description = "Description")
    {
        DialogType = dialogType;
        Context = context;
        Title = title;
        Description = description;
    }

    public ModalDialogType DialogType { get; private set; }
    public System.Enum Context { get; private set; }
    public string Title { get; private set; }
    public string Description { get; private set; }
}
