/*
 * Shows one modal dialog at a time, picking the YesNo or Ok dialog by the requested type, and
 * queues requests made while one is open. When a dialog closes, the first registered context
 * mapping that matches its context and event type is triggered. After the end of the frame the
 * overlay is switched off and the next queued request, if any, is shown. OverlayToggled reports
 * each show and close so platform overlays can forward it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogController : MonoBehaviour
{
    [SerializeField]
    private YesNoDialog _YesNoDialog;
    [SerializeField]
    private OkDialog _OkDialog;
    /// <summary>
    /// Set by AddEventMappings; each call replaces the list rather than merging into it.
    /// </summary>
    private List<DialogContextMapping> _ContextEventMapping;

    public event Action<bool> OverlayToggled;

    private bool _IsShowingDialog;

    //This is used in situations where an error happens before the previous message is closed or the error happens while a dialog is open.
    private Queue<ModalDialogInfo> _DialogInfo = new Queue<ModalDialogInfo>();

    //Maps the ButtonType to the resulting ModalDialog for Show/Hide functionality
    private Dictionary<ModalDialogType, ModalDialog> _Dialogs = new Dictionary<ModalDialogType, ModalDialog>();

    private void Awake()
    {
        HookUpEvents();
        MapDialogTypes();
    }

    private void MapDialogTypes()
    {
        _Dialogs.Add(ModalDialogType.YesNo, _YesNoDialog);
        _Dialogs.Add(ModalDialogType.Ok, _OkDialog);
    }

    private void HookUpEvents()
    {
        _YesNoDialog.OnClosedEvent += DialogOnClosed;
        _OkDialog.OnClosedEvent += DialogOnClosed;
    }

    public void AddEventMappings(List<DialogContextMapping> contextEventMapping)
    {
        _ContextEventMapping = contextEventMapping;
    }

    private void DialogOnClosed(DialogEventArgs eventArgs)
    {
        // The mapped event runs while _IsShowingDialog is still true, so a dialog it requests is
        // queued and then shown by ShowNextDialog. For example, an OK handler that opens a
        // follow-up dialog has it dequeued after the end of the frame.
        FireProperContextEvent(eventArgs);

        _IsShowingDialog = false;

        StartCoroutine(ShowNextDialog());
    }

    private IEnumerator ShowNextDialog()
    {
        // Waiting for the end of the frame keeps the next dialog from opening in the same frame
        // the previous one closed.
        yield return new WaitForEndOfFrame();

        SetOverlayState(false);

        if (_DialogInfo.Count > 0)
        {
            ModalDialogInfo nextDialogInfo = _DialogInfo.Dequeue();
            if (nextDialogInfo != null)
            {
                ShowDialog(nextDialogInfo);
            }
        }
    }

    //This finds and triggers the proper event based off of context and eventtype
    private void FireProperContextEvent(DialogEventArgs eventArgs)
    {
        if (eventArgs == null)
        {
            return;
        }

        // Find returns the first match, so if two mappings share a context and event type only the
        // earlier one fires.
        DialogContextMapping contextMapping = _ContextEventMapping.Find(mapping => mapping.IsProperMapping(eventArgs.DialogContext, eventArgs.EventType) == true);
        if (contextMapping == null)
        {
            return;
        }

        contextMapping.TriggerEvent();
    }

    public void TryShowDialog(ModalDialogInfo dialogInfo)
    {
        // A request made while no dialog is showing is shown immediately; one already queued is
        // ignored.
        if (_IsShowingDialog == true)
        {
            // Duplicate detection uses the queue's Contains, which relies on how ModalDialogInfo
            // defines equality.
            if (DialogNotAlreadyInQueue(dialogInfo) == true)
            {
                _DialogInfo.Enqueue(dialogInfo);
            }
        }
        else
        {
            ShowDialog(dialogInfo);
        }
    }

    private bool DialogNotAlreadyInQueue(ModalDialogInfo dialogInfo)
    {
        return _DialogInfo.Contains(dialogInfo) == false;
    }

    private void ShowDialog(ModalDialogInfo dialogInfo)
    {
        _IsShowingDialog = true;

        SetOverlayState(true);

        if (dialogInfo != null)
        {
            // Only YesNo and Ok are mapped in MapDialogTypes; any other type makes this indexer
            // throw KeyNotFoundException.
            ModalDialog dialog = _Dialogs[dialogInfo.DialogType];
            dialog.Show(new DialogEventArgs(dialogInfo.Context), dialogInfo.Title, dialogInfo.Description);
        }
    }

    public void HideDialog()
    {
        // Only raises the overlay event; the showing flag and the queue are left as they are.
        SetOverlayState(false);
    }

    private void SetOverlayState(bool isToggled)
    {
        if (OverlayToggled != null)
        {
            OverlayToggled(isToggled);
        }
    }
}
