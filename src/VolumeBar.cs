/*
 * Draws one bar of a volume meter. TurnOn and TurnOff either snap the tint and foreground alpha to
 * the end state or tween them over 0.2 seconds with iTween. The tween's per-frame callbacks reach
 * ColorChangeUpdate and AlphaChangeUpdate by name. IsEnabled records the last requested state, and
 * a tween starts only when that state changes.
 */
using UnityEngine;

/// <summary>
/// Single bar in a UIVolumeMenu
/// Controls the tint of it's self and it's child sprites
/// </summary>
public class VolumeBar : MonoBehaviour
{
    #region Fields
    [SerializeField]
    private UIWidget _BackdropSprite;

    [SerializeField]
    private UIWidget _ForegroundSprite;

    /// <summary>
    /// Opaque magenta is the on colour and white the off colour.
    /// </summary>
    private Color _HighlightedColor = new Color(255f / 255f, 0f / 255f, 255f / 255f, 255f / 255f);

    /// <summary>
    /// Never assigned, so it keeps EaseType's zero value.
    /// </summary>
    private iTween.EaseType _TurnOnEase;
    private iTween.EaseType _TurnOffEase = iTween.EaseType.easeOutQuad;
    private float _TweenTime = 0.2f;
    #endregion

    #region Properties
    public bool IsEnabled { get; private set; }
    #endregion

    void OnEnable()
    {
        // Stops tweens left over from before the object was disabled.
        iTween.Stop(gameObject);
    }

    #region Tint Controlling
    public void SetSpriteTint(Color tintColor)
    {
        _BackdropSprite.color = tintColor;
        _ForegroundSprite.color = tintColor;
    }

    public void TurnOn(bool forceVolumeBarState)
    {
        if (forceVolumeBarState)
        {
            SetSpriteTint(_HighlightedColor);
            SetForegroundSpriteAlpha(1.0f);
            IsEnabled = true;
            return;
        }

        // Turning on a bar that is already lit starts no tween, so repeated calls don't restart
        // the fade.
        if (!IsEnabled)
        {
            ColorTween(Color.white, _HighlightedColor, _TurnOnEase);
            AlphaTween(0.0f, 1.0f, _TurnOnEase);
        }

        IsEnabled = true;
    }

    public void TurnOff(bool forceVolumeBarState)
    {
        if (forceVolumeBarState)
        {
            SetSpriteTint(Color.white);
            SetForegroundSpriteAlpha(0.0f);
            IsEnabled = false;
            return;
        }

        if (IsEnabled)
        {
            ColorTween(_HighlightedColor, Color.white, _TurnOffEase);
            AlphaTween(1.0f, 0.0f, _TurnOffEase);
        }

        IsEnabled = false;
    }
    #endregion

    #region Tween Methods
    private void ColorTween(Color fromColor, Color targetColor, iTween.EaseType easeType)
    {
        // iTween calls the method named in onupdate each frame with the interpolated value, so
        // ColorChangeUpdate must keep that name and a Color parameter.
        iTween.ValueTo(gameObject, iTween.Hash("from", fromColor,
                                               "to", targetColor,
                                               "time", _TweenTime,
                                               "easetype", easeType,
                                               "onupdate", "ColorChangeUpdate"));
    }

    private void AlphaTween(float fromAlpha, float targetAlpha, iTween.EaseType easeType)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", fromAlpha,
                                               "to", targetAlpha,
                                               "time", _TweenTime,
                                               "easetype", easeType,
                                               "onupdate", "AlphaChangeUpdate"));
    }
    

    /// <summary>
    /// Receives each interpolated colour; iTween reaches it by message, so it can stay private.
    /// </summary>
    private void ColorChangeUpdate(Color colorValue)
    {
        SetSpriteTint(colorValue);
    }

    private void AlphaChangeUpdate(float alphaValue)
    {
        SetForegroundSpriteAlpha(alphaValue);
    }
    #endregion

    private void SetForegroundSpriteAlpha(float alphaValue)
    {
        if (_ForegroundSprite == null)
        {
            return;
        }
        _ForegroundSprite.alpha = alphaValue;
    }

    private void SetForegroundSpriteState(bool isEnabled)
    {
        if (_ForegroundSprite == null)
        {
            return;
        }
        _ForegroundSprite.gameObject.SetActive(isEnabled);
    }
}
