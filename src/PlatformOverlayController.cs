using UnityEngine;
using ConsoleUtils;
using System;

/// <summary>
/// Combines platform overlays and controller disconnects into one static overlay state, and locks
/// players while it is on.
/// </summary>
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

    private static event Action<bool> OverlayToggled;

    private IPlatformOverlay currentPlatformOverlay;

    private void Start()
    {
        // currentPlatformOverlay is never assigned here, so only controller disconnects reach
        // PlatformOverlayToggled.
        if (currentPlatformOverlay != null)
        {
            currentPlatformOverlay.OverlayToggled += PlatformOverlayToggled;
        }

        HookupControllerConnectEvents();
    }

    private void HookupControllerConnectEvents()
    {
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

    /// <summary>
    /// Static event: subscribers must unregister, or they stay referenced after this object is
    /// destroyed.
    /// </summary>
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
        // Players are locked while any overlay is on and unlocked when it turns off.
        PlayerManager.SetActivePlayerLockStatus(isToggled);
        IsOverlayOn = isToggled;

        if (OverlayToggled != null)
        {
            OverlayToggled(isToggled);
        }
    }
}
