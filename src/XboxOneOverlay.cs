/*
 * Turns Xbox online-state and user sign-out events into Ok dialogs shown through the shared
 * DialogController, and forwards that controller's overlay toggles as OverlayToggled. Start
 * registers the OK mappings before subscribing, so any dialog these handlers open has mappings
 * when it closes. The OK callbacks have empty bodies, so closing either dialog only dismisses it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ConsoleUtils;

public class XboxOneOverlay : MonoBehaviour, IPlatformOverlay
{
    public event Action<bool> OverlayToggled;

    private XboxOneOnlineState _PreviousOnlineState;

    [SerializeField]
    private DialogController _DialogController;

    private void Start()
    {
        CreateEventMappings();
        HookUpEvents();
    }

    private void CreateEventMappings()
    {
        List<DialogContextMapping> dialogContextMapping = new List<DialogContextMapping>()
        {
            new DialogContextMapping(XboxOneDialogContext.ConnectionLost, DialogEventType.Ok, ConnectionLostContinue),
            new DialogContextMapping(XboxOneDialogContext.NoActiveUser, DialogEventType.Ok, NoActiveUserContinue)
        };

        // Replaces any mapping list set earlier on the same DialogController.
        _DialogController.AddEventMappings(dialogContextMapping);
    }

    private void HookUpEvents()
    {
        _DialogController.OverlayToggled += SetOverlayState;
        ConsoleUtilsManager.OnOnlineStateChanged += OnConnectionLost;
        Users.UsersManager.OnUserSignOut += OnNoActiveUser;
        Users.UsersManager.OnSignInComplete += UsersManager_OnSignInComplete;
    }

    private void UsersManager_OnSignInComplete(int resultType, int userId)
    {
        Debug.Log("OnSignInComplete: " + resultType + " - " + userId);
    }

    private void ConnectionLostContinue()
    {
    }

    private void NoActiveUserContinue()
    {
    }

    private void OnConnectionLost(XboxOneOnlineState onlineState)
    {
        // Only the Offline state shows a dialog; other state changes are ignored.
        if (onlineState == XboxOneOnlineState.Offline)
        {
            _DialogController.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, XboxOneDialogContext.ConnectionLost, "Connection Lost", "Connection has been lost, cannot reach leaderboards"));
        }
    }

    private void OnNoActiveUser(int id)
    {
        // The signed-out user id is not used; every sign-out shows the same dialog.
        _DialogController.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, XboxOneDialogContext.NoActiveUser, "No Active User", "There is currently no active user, any progress will not be saved"));
    }

    private void SetOverlayState(bool isToggled)
    {
        if (OverlayToggled != null)
        {
            OverlayToggled(isToggled);
        }
    }

    private void Update()
    {
    }
}
