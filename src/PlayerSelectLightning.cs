/*
 * Controls the lightning effect on a slot. Show activates it and fades every child sprite's alpha
 * from 1 to 0 over one second, and ChangeColor recolours the bolts without touching their current
 * fade.
 */
using UnityEngine;

public class PlayerSelectLightning : MonoBehaviour
{
    private UISprite[] _LightningSprites;

    public UISprite[] LightningSprites
    {
        get
        {
            // Filled lazily as well, so calls made before Awake still find the sprites, including
            // inactive ones.
            if (_LightningSprites == null)
            {
                _LightningSprites = GetComponentsInChildren<UISprite>(true);
            }
            return _LightningSprites;
        }
    }

    void Awake()
    {
        _LightningSprites = GetComponentsInChildren<UISprite>(true);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // iTween calls UpdateBoltFade by name each update with the current value.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "easetype", "EaseOutCirc", "onupdate", "UpdateBoltFade"));
        SingletonBase<SFXManager>.Instance.PlaySound("SFX_Impact", 1f, false);
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void ChangeColor(Color targetColor)
    {
        foreach (UISprite l in LightningSprites)
        {
            // The alpha is saved and put back because assigning the colour also replaces alpha,
            // which would undo the fade.
            float currentAlpha = l.alpha;
            l.color = targetColor;
            l.alpha = currentAlpha;
        }
    }

    private void UpdateBoltFade(float currentValue)
    {
        foreach (UISprite l in LightningSprites)
        {
            l.alpha = currentValue;
        }
    }
}
