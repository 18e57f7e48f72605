/*
 * Gathers overlay on/off signals from the current platform's overlay and from a
 * ControllerDisconnectController on the same GameObject. Both feed one handler that sets the
 * active players' lock status, records IsOverlayOn and raises a static event. Start picks the
 * overlay by platform: a new SteamOverlay for Standalone, and the serialized components for PS4
 * and XBox. On any other platform only controller-disconnect signals arrive.
 */
using UnityEngine;
using ConsoleUtils;
using System;

public class PlatformOverlayController : MonoBehaviour
{
    public static bool IsOverlayOn
    {
        get;
        private set;
    }

    [SerializeField]
    private PS4Overlay _PS4Overlay;
    [SerializeField]
    private XboxOneOverlay _XboxOneOverlay;

    private ControllerDisconnectController _ControllerDisconnect;

    /// <summary>
    /// Static, so subscriptions outlive any instance; a listener added with RegisterOverlayEvent
    /// stays until UnregisterOverlayEvent removes it.
    /// </summary>
    private static event Action<bool> OverlayToggled;

    private IPlatformOverlay currentPlatformOverlay;

    private void Start()
    {
        switch (PlatformController.GetCurrentPlatform())
        {
            case CustomRuntimePlatforms.Standalone: currentPlatformOverlay = new SteamOverlay(); break;
            case CustomRuntimePlatforms.PS4: currentPlatformOverlay = _PS4Overlay; break;
            case CustomRuntimePlatforms.XBox: currentPlatformOverlay = _XboxOneOverlay; break;
        }
        if (currentPlatformOverlay != null)
        {
            currentPlatformOverlay.OverlayToggled += PlatformOverlayToggled;
        }

        HookupControllerConnectEvents();
    }

    private void HookupControllerConnectEvents()
    {
        // Looked up on this GameObject; without one, only the platform overlay drives the toggle.
        _ControllerDisconnect = GetComponent<ControllerDisconnectController>();
        if (_ControllerDisconnect != null)
        {
            _ControllerDisconnect.OnToggleOverlay += OnToggleOverlayChanged;
        }
    }

    private void OnToggleOverlayChanged(bool toggleOverlay)
    {
        PlatformOverlayToggled(toggleOverlay);
    }

    public static void RegisterOverlayEvent(Action<bool> overlayDelegate)
    {
        OverlayToggled += overlayDelegate;
    }

    public static void UnregisterOverlayEvent(Action<bool> overlayDelegate)
    {
        OverlayToggled -= overlayDelegate;
    }

    public void PlatformOverlayToggled(bool isToggled)
    {
        PlayerManager.SetActivePlayerLockStatus(isToggled);
        IsOverlayOn = isToggled;

        if (OverlayToggled != null)
        {
            OverlayToggled(isToggled);
        }
    }
}
