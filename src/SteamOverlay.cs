/*
 * Forwards Steam's overlay-activated callback as OverlayToggled with its Active flag; it
 * subscribes only if the Steam interface exists at construction.
 */
using System;
using ManagedSteam;
using UnityEngine;
using ManagedSteam.CallbackStructures;

public class SteamOverlay : IPlatformOverlay
{
    public SteamOverlay()
    {
        if (Steamworks.SteamInterface != null)
        {
            Steamworks.SteamInterface.Friends.GameOverlayActivated += OverlayToggle;
        }
    }

    public event Action<bool> OverlayToggled;

    private void OverlayToggle(GameOverlayActivated value)
    {
        if (OverlayToggled != null)
        {
            OverlayToggled(value.Active);
        }
    }
}
