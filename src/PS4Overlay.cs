/*
 * Turns PlayStation Network and save events into Ok dialogs shown through the shared
 * DialogController, and forwards that controller's overlay toggles as this platform's
 * OverlayToggled event. Start registers what each dialog's OK does before subscribing to the
 * events, so any dialog the handlers open already has mappings to look up when it closes. A save
 * reset runs as a chain: the reset request shows a warning, the warning's OK deletes the save and
 * requests a second dialog, and that dialog's OK only logs.
 */
using System;
using System.Collections.Generic;
using Sony.NP;
using static Sony.NP.Messages;
using PS4;
using UnityEngine;

public class PS4Overlay : MonoBehaviour, IPlatformOverlay
{
    /// <summary>
    /// Compared against the ranking error code after the code is formatted as eight uppercase hex
    /// digits.
    /// </summary>
    private const string SCE_ERR_PATCH_AVAILABLE_PS4 = "8055000F";

    public event Action<bool> OverlayToggled;

    [SerializeField]
    private DialogController _DialogController;

    private void Start()
    {
        CreateEventMappings();
        
        HookUpEvents();
    }

    private void CreateEventMappings()
    {
        // Each entry ties a dialog context and the OK event to a callback. AddEventMappings
        // replaces any list set earlier, so if another overlay shares this DialogController, the
        // mappings of whichever ran Start last are used.
        List<DialogContextMapping> dialogContextMapping = new List<DialogContextMapping>()
        {
            new DialogContextMapping(PS4DialogContext.SignedOut, DialogEventType.Ok, Continue),
            new DialogContextMapping(PS4DialogContext.AgeRestriction, DialogEventType.Ok, AgeRestrictionOK),
            new DialogContextMapping(PS4DialogContext.ResetSaveWarning, DialogEventType.Ok, ResetSaveOK),
            new DialogContextMapping(PS4DialogContext.ResetSave, DialogEventType.Ok, ResetSaveDone),
            new DialogContextMapping(PS4DialogContext.PatchAvailable, DialogEventType.Ok, Continue)
        };

        _DialogController.AddEventMappings(dialogContextMapping);
    }

    private void HookUpEvents()
    {
        _DialogController.OverlayToggled += SetOverlayState;
        Sony.NP.System.OnConnectionDown += OnConnectionDown;
        User.OnSignedOut += OnSignedOut;
        User.OnSignInError += OnSignInError;
        PS4UserSaving.ResetUserSave += DeletedSaveFile;
        PSLeaderboard.AgeRestrictedUserSignIn += OnAgeRestrictedUserSignedIn;
        PSUser.OnUnderageAccountSignedIn += SubAccountEvent;
        Sony.NP.Ranking.OnRankingError += OnRankingError;
    }

    private void SetOverlayState(bool isToggled)
    {
        if (OverlayToggled != null)
        {
            OverlayToggled(isToggled);
        }
    }

    private void ShowSignedOut()
    {
        // Kiosk builds skip the signed-out dialog entirely.
        if (DemoManager.GameVersionType != VersionType.Kiosk)
        {
            PS4OverlayDebugLog("ShowSignedOut event in PS4Overlay");

            _DialogController.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, PS4DialogContext.SignedOut, "PSN_Signed_Out", "PSN_Signed_Out"));
        }
    }

    private void OnSignedOut(PluginMessage msg)
    {
        PS4OverlayDebugLog("OnSignedOut event");
        ShowSignedOut();
    }

    private void OnSignInError(PluginMessage msg)
    {
    }

    private void OnConnectionDown(PluginMessage msg)
    {
    }

    private void OnRankingError(PluginMessage msg)
    {
        ResultCode error;
        error = new ResultCode();
        Ranking.GetLastError(out error);
        // X8 pads the code to eight uppercase hex digits, so a code of 255 becomes 000000FF. Only
        // an exact match with the constant shows the patch dialog; other ranking errors are
        // ignored.
        string hexNum = error.lastErrorSCE.ToString("X8");
        if (hexNum == SCE_ERR_PATCH_AVAILABLE_PS4)
            _DialogController.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, PS4DialogContext.PatchAvailable, "Patch Available", "PSN_Update_Available"));
    }

    private void OnAgeRestrictedUserSignedIn()
    {
        ShowAgeRestrictionDialog();
    }

    private void SubAccountEvent()
    {
        ShowAgeRestrictionDialog();
    }

    /// <summary>
    /// Both the leaderboard age check and the underage account event come here, so both show the
    /// same dialog context.
    /// </summary>
    private void ShowAgeRestrictionDialog()
    {
        _DialogController.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, PS4DialogContext.AgeRestriction, "Age Restriction", "PSN_Age_Restriction"));        
    }

    private void DeletedSaveFile()
    {
        PS4OverlayDebugLog("Warning user their save will be deleted");
        _DialogController.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, PS4DialogContext.ResetSaveWarning, "Reset", "PSN_Reset_Save_Warning"));
    }

    private void Reconnect()
    {
        PS4OverlayDebugLog("Got a yes on reconnect question.");
        // Starts a new sign-in through PSUser.
        PSUser.SignIn();
    }

    // Generic continue/no answer
    private void Continue()
    {
        PS4OverlayDebugLog("Got a generic continue/OK event");
    }

    private void AgeRestrictionOK()
    {
        PS4OverlayDebugLog("Got an age restriction dialog return - pressed OK.");
    }

    private void ResetSaveOK()
    {
        PS4OverlayDebugLog("Got an Reset Save Warning return - pressed OK.");
        // The save is deleted before the confirmation is requested. Because this runs while the
        // warning dialog is closing, the ResetSave dialog is queued and appears after the end of
        // the frame.
        UserSaving.Delete();
        _DialogController.TryShowDialog(new ModalDialogInfo(ModalDialogType.Ok, PS4DialogContext.ResetSave, "Reset", "PSN_Reset_Save"));
    }

    private void ResetSaveDone()
    {
        PS4OverlayDebugLog("Finished resetting the save file.");
    }

    private void PS4OverlayDebugLog(string message)
    {
        Debug.Log("*PS4Overlay* " + message);
    }

    private void Update()
    {
    }
}
