/*
 * OverlayToggled passes a bool each time the platform overlay toggles.
 */
using System;

public interface IPlatformOverlay
{
    event Action<bool> OverlayToggled;
}
