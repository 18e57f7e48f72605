using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one tinted widget per disconnected player slot.
/// </summary>
public class ControllerDisconnectOverlay : MonoBehaviour
{
    [SerializeField]
    private UIWidget[] _PlayerDisplays;

    /// <summary>
    /// Widget i corresponds to controller index i; indices at or beyond _PlayerDisplays.Length are
    /// never shown.
    /// </summary>
    public void DetermineDisplayWidgets(IEnumerable<int> controllerIndices)
    {
        //Loop through all player displays and determine which one is currently disconnected
        for (int i = 0; i < _PlayerDisplays.Length; i++)
        {
            //If the controller is disconnected then set widget active
            bool widgetState = controllerIndices.Any(controllerIndex => controllerIndex == i);
            // Tinted with that player's body colour so players can see whose controller dropped.
            Color playerColor = PlayerSettingsContainer.GetPlayerSettings(i)._Color.bodyColor;
            SetPlayerDisplayState(_PlayerDisplays[i], playerColor, widgetState);
        }
    }

    private void SetPlayerDisplayState(UIWidget widget, Color playerColor, bool widgetState)
    {
        // Unassigned slots in the inspector array are skipped.
        if (widget == null)
        {
            return;
        }

        widget.color = playerColor;
        widget.gameObject.SetActive(widgetState);
    }

    public void SetOverlayState(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
}
