using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button prompt sprite that shows the art of the controller type it is given.
/// </summary>
public class PlayerControlTypeSprite : MonoBehaviour
{
    [SerializeField]
    private UISprite _Sprite;

    [SerializeField]
    private List<PlayerControlSpriteInfo> _ControlSprites = new List<PlayerControlSpriteInfo>();

    /// <summary>
    /// Without an assigned sprite the one on this object is used.
    /// </summary>
    private UISprite Sprite
    {
        get { return _Sprite ?? (_Sprite = GetComponent<UISprite>()); }
    }

    public void SetSprite(string spriteName)
    {
        if (Sprite == null)
        {
            return;
        }

        Sprite.spriteName = spriteName;
    }

    /// <summary>
    /// A type with no sprite of its own keeps the current one; the Pro Controller shares the
    /// GamePad's art.
    /// </summary>
    public void SetSpriteType(AssignedControlType controlType)
    {
        if (controlType == AssignedControlType.WiiUProController
            && !_ControlSprites.Exists(info => info.ControlType == controlType))
        {
            controlType = AssignedControlType.WiiGamePad;
        }

        PlayerControlSpriteInfo spriteInfo = _ControlSprites.Find(info => info.ControlType == controlType);
        if (spriteInfo == null)
        {
            Debug.LogWarning("No prompt sprite for control type " + controlType);
            return;
        }

        SetSprite(spriteInfo.SpriteName);
    }
}
