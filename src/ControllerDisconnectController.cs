/*
 * Checks the active player controls every frame and keeps a list of the indices whose controller
 * reports as disconnected. It refreshes the overlay's per-player widgets whenever that list
 * changes. Update looks for reconnects only while the list is non-empty, then looks for new
 * disconnects. The overlay and OnToggleOverlay are switched on only when the first index is added
 * and off only when the last one is removed. This works because TryToggleOverlay acts only on an
 * empty list and is called before adding and after removing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ControllerDisconnectController : MonoBehaviour
{
    [SerializeField]
    private ControllerDisconnectOverlay _Overlay;

    public event Action<bool> OnToggleOverlay;

    /// <summary>
    /// Holds zero-based positions in PlayerControlManager.ActivePlayerControls; the overlay uses
    /// the same indices to pick its widgets.
    /// </summary>
    private List<int> _DisconnectedControllers = new List<int>();

    private void Awake()
    {
    }

    private void OnStateChange(uint index, bool isConnected)
    {
        // The received index is lowered by one before it is stored, so an index of 1 is stored as
        // 0.
        index--;

        if (isConnected == false)
        {
            // Called while the list may still be empty, so the first disconnect turns the overlay
            // on.
            TryToggleOverlay(true);

            _DisconnectedControllers.Add((int)index);

            _Overlay.DetermineDisplayWidgets(_DisconnectedControllers);
        }
        else
        {
            // Remove returns false for an index that was never listed, and then nothing is
            // refreshed or toggled.
            bool wasRemoved = _DisconnectedControllers.Remove((int)index);
            if (wasRemoved)
            {
                _Overlay.DetermineDisplayWidgets(_DisconnectedControllers);
                TryToggleOverlay(false);
            }
        }
    }

    private void Update()
    {
        if (_DisconnectedControllers.Count != 0)
        {
            CheckForControllerReconnect();
        }

        CheckForControllerDisconnect();
    }

    private void CheckForControllerDisconnect()
    {
        for (int controllerIndex = 0; controllerIndex < PlayerControlManager.ActivePlayerControls.Count; controllerIndex++)
        {
            IPlayerControl playerControl = PlayerControlManager.ActivePlayerControls[controllerIndex];
            bool isControllerConnected = CheckIfControllerIsConnected(playerControl);
            if (isControllerConnected == false)
            {
                //This controller has already been added
                if (_DisconnectedControllers.Contains(controllerIndex) == true)
                {
                    continue;
                }

                TryToggleOverlay(true);

                _DisconnectedControllers.Add(controllerIndex);

                _Overlay.DetermineDisplayWidgets(_DisconnectedControllers);

                // Stops at the first new disconnect, so three controllers lost in the same frame
                // are added over three frames.
                break;
            }
        }
    }

    private void CheckForControllerReconnect()
    {
        for (int controllerIndex = 0; controllerIndex < PlayerControlManager.ActivePlayerControls.Count; controllerIndex++)
        {
            IPlayerControl playerControl = PlayerControlManager.ActivePlayerControls[controllerIndex];
            bool wasControllerDisconnected = _DisconnectedControllers.Any(disconnectedControllerIndex => disconnectedControllerIndex == controllerIndex);
            if (wasControllerDisconnected == true)
            {
                bool isControllerConnected = CheckIfControllerIsConnected(playerControl);
                if (isControllerConnected == true)
                {
                    _DisconnectedControllers.Remove(controllerIndex);

                    _Overlay.DetermineDisplayWidgets(_DisconnectedControllers);

                    TryToggleOverlay(false);
                }
            }
        }
    }

    private bool CheckIfControllerIsConnected(IPlayerControl playerControl)
    {
        bool isPotentiallyControllerControl = playerControl is IControllerConnected;
        // A control that does not implement IControllerConnected counts as connected, so it never
        // enters the disconnected list.
        return isPotentiallyControllerControl == false || (isPotentiallyControllerControl == true && ((IControllerConnected)playerControl).IsControllerConnected() == true);
    }

    private void TryToggleOverlay(bool isActive)
    {
        // With one or more indices listed the call does nothing, so a second disconnect does not
        // raise the event again.
        if (_DisconnectedControllers.Count == 0)
        {
            if (OnToggleOverlay != null)
            {
                OnToggleOverlay(isActive);
            }

            if (_Overlay != null)
            {
                _Overlay.SetOverlayState(isActive);
            }
        }
    }
}
