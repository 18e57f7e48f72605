/*
 * Sets up a slot's control-prompt graphics. One part picks the leave-button sprite, using a
 * per-platform sprite name for AI slots. The other part activates only the widget that matches the
 * controller type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerSelectControls : MonoBehaviour
{
    [SerializeField]
    private List<PlayerControlWidget> _ControlWidgets;
    [SerializeField]
    private PlayerControlTypeSprite _LeaveControlSprite;
    [SerializeField]
    private List<AIControlSpriteInfo> _AISpriteInfo;

    public void SetSprites(AssignedControlType controllerType)
    {
        if (controllerType != AssignedControlType.AI)
        {
            _LeaveControlSprite.SetSpriteType(controllerType);
        }
        else
        {
            // Used when no AI entry matches the current platform.
            string spriteName = "gui_prompt_keyboard_O";
            // An entry matches when its platform flags include all bits of the current platform;
            // the first match in the list wins.
            AIControlSpriteInfo info = _AISpriteInfo.Find(
                (aiSpriteInfo) => ((aiSpriteInfo.Platform & PlatformController.GetCurrentPlatform()) == PlatformController.GetCurrentPlatform()));

            if (info != null)
            {
                spriteName = info.SpriteName;
            }

            _LeaveControlSprite.SetSprite(spriteName);
        }
    }

    public void ShowControls(AssignedControlType controllerType)
    {
        // First throws if no widget has this control type; with duplicates, only the first one
        // stays active.
        PlayerControlWidget shownWidget = _ControlWidgets.First(widget => widget.ControlType == controllerType);
    
        foreach (PlayerControlWidget control in _ControlWidgets)
        {
            control.gameObject.SetActive(control == shownWidget);
        }
    }
}

/// <summary>
/// Maps a set of platform flags to the sprite used as the AI leave prompt on those platforms.
/// </summary>
[Serializable]
public class AIControlSpriteInfo
{
    [EnumFlags]
    public CustomRuntimePlatforms Platform;
    public string SpriteName;
}
