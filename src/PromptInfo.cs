/*
 * Builds a row of button-prompt sprites beside a label, picking the sprite names for the current
 * platform. Start clears earlier sprites and clones _BaseSprite once per name, with a "/" label
 * between neighbours. An x offset walks outward from the base sprite, rightward for left alignment
 * and leftward for right alignment. The prompt label is then moved past the last widget. The base
 * sprite only serves as a template for the clones.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromptInfo : MonoBehaviour 
{
    #region Fields
    [SerializeField]
    private UILabel _PromptLabel;
    
    [SerializeField]
    private UISprite _BaseSprite;
    
    [SerializeField]
    private PromptAlignment _PromptAlignment;

    [SerializeField]
    List<string> _PromptsPC;
    
    [SerializeField]
    List<string> _PromptsXbox360;
    
    [SerializeField]
    List<string> _PromptsWiiU;
    
    [SerializeField]
    List<string> _PromptsPS4;

    [SerializeField]
    List<string> _PromptsPS3;

    [SerializeField]
    List<string> _PromptsXboxOne;
    
    /// <summary>
    /// Optional; on Wii it supplies the sprite names in place of _PromptsWiiU.
    /// </summary>
    private ControllerBasedPromptInfo _ControllerBasedPrompts;

    /// <summary>
    /// Added to each widget's width when advancing, so the default of -5 makes neighbours overlap
    /// slightly.
    /// </summary>
    [SerializeField]
    private float _Gap = -5f;

    [SerializeField]
    private float _TextGap = 3f;

    /// <summary>
    /// Clones made by CreateNewSprite, destroyed by RemovePreviousSprites.
    /// </summary>
    List<UISprite> _PromptSprites = new List<UISprite>();
    #endregion
    
    private void Start()
    {
        _ControllerBasedPrompts = GetComponent<ControllerBasedPromptInfo>();
        SetupPromptSprites();
    }

    

    private void SetupPromptSprites()
    {
        RemovePreviousSprites();

        List<string> prompts = GetPrompts();

        if (prompts.Count > 0)
        {
            float xOffset = _BaseSprite.transform.localPosition.x;

            if (_PromptAlignment == PromptAlignment.Right)
            {
                // Widgets are placed leftward here, so reversing keeps the list's order reading
                // left to right on screen.
                prompts.Reverse();
            }

            for (int i = 0; i < prompts.Count; i++)
            {
                string currentSpriteName = prompts[i];
                CreateNewSprite(currentSpriteName, ref xOffset);

                // Separators go only between prompts, so three prompts get two.
                if (i != prompts.Count - 1)
                {
                    CreateLabelSeperator(ref xOffset);
                }

            }

            _PromptLabel.pivot = GetWidgetPivot();
            // Left alignment puts the label _TextGap past the last widget; right alignment puts it
            // that far before it.
            _PromptLabel.transform.localPosition = new Vector3(xOffset + GetTextGap(), _PromptLabel.transform.localPosition.y, _PromptLabel.transform.localPosition.z);
        }
        
    }

    private float GetTextGap()
    {
        return _PromptAlignment == PromptAlignment.Left ? _TextGap : -_TextGap;
    }

    private void CreateNewSprite(string spriteName, ref float xOffset)
    {
        var newSprite = Instantiate(_BaseSprite) as UISprite;
        if (newSprite != null)
        {
            newSprite.spriteName = spriteName;
            newSprite.MakePixelPerfect();
            SetupCreatedWidget(newSprite, xOffset);
            _PromptSprites.Add(newSprite);

            // With left alignment, base x 0, a 30-wide sprite and the default gap of -5, the next
            // widget starts at 25.
            xOffset = GetNewOffset(newSprite, xOffset);

            NGUITools.SetActive(newSprite.gameObject, true);
        }
    }

    private void CreateLabelSeperator(ref float xOffset)
    {
        var newSeperator = Instantiate(_PromptLabel) as UILabel;
        if (newSeperator != null)
        {
            // The copy's UILocalize is removed so that localization cannot replace the "/" text.
            var newLocalize = newSeperator.GetComponent<UILocalize>();
            if (newLocalize != null)
            {
                Destroy(newLocalize);
            }
            newSeperator.overflowMethod = UILabel.Overflow.ResizeFreely;
            newSeperator.text = "/";
            SetupCreatedWidget(newSeperator, xOffset);
            xOffset = GetNewOffset(newSeperator, xOffset);
            newSeperator.gameObject.SetActive(true);
        }
    }

    private void SetupCreatedWidget(UIWidget widget, float xOffset)
    {
        // Clones share the base sprite's parent so that the offsets are in its local space.
        widget.transform.parent = _BaseSprite.transform.parent;
        widget.transform.localScale = Vector3.one;
        widget.pivot = GetWidgetPivot();
        widget.transform.localPosition = GetNewPosition(_BaseSprite.transform, xOffset);
    }
    
    private float GetNewOffset(UIWidget widget, float xOffset)
    {
        if (_PromptAlignment == PromptAlignment.Left)
        {
            xOffset += widget.localSize.x + _Gap;
        }
        else
        {
            xOffset -= widget.localSize.x + _Gap;
        }

        return xOffset;
    }

    private Vector3 GetNewPosition(Transform baseTransform, float currentXOffset)
    {
        return new Vector3(currentXOffset,
                           baseTransform.localPosition.y,
                           baseTransform.localPosition.z);
    }

    private UIWidget.Pivot GetWidgetPivot()
    {
        return _PromptAlignment == PromptAlignment.Left ? UIWidget.Pivot.Left : UIWidget.Pivot.Right;
    }

    private void RemovePreviousSprites()
    {
        foreach (UISprite sprite in _PromptSprites)
        {
            Destroy(sprite.gameObject);
        }
        _PromptSprites.Clear();
    }

    private List<string> GetPrompts()
    {
        // Wii prefers the controller-based names when that component exists, PS3 falls back to the
        // PS4 list when its own is empty, and unlisted platforms get the PC list.
        if (PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.Wii)
        {
            if (_ControllerBasedPrompts == null)
            {
                return _PromptsWiiU;
            }
            else
            {
                return _ControllerBasedPrompts.GetSpriteNames();
            }
        }
        else if (PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.PS3)
        {
            return _PromptsPS3 != null && _PromptsPS3.Count > 0 ? _PromptsPS3 : _PromptsPS4;
        }
        else if (PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.PS4)
        {
            return _PromptsPS4;
        }
        else if (PlatformController.GetCurrentPlatform() == CustomRuntimePlatforms.XBox)
        {
            return _PromptsXboxOne;
        }
        return _PromptsPC;
    }
}
