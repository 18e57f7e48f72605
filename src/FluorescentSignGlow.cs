/*
 * Setting IsGlowEnabled calls SetGlow, which first cancels any running pulse by its iTween name.
 * SetGlow then either hides the sprite or starts a looping ping-pong tween, and GlowUpdate writes
 * each tween value into the sprite's alpha.
 */
using UnityEngine;

/// <summary>
/// Flickering neon glow on a carousel icon: while enabled the glow sprite pulses between its low
/// and full alpha; disabled, it is hidden.
/// </summary>
public class FluorescentSignGlow : MonoBehaviour
{
    [SerializeField]
    private UIWidget _GlowSprite;

    [SerializeField]
    private float _MinAlpha = 0.6f;

    [SerializeField]
    private float _PulseTime = 0.8f;

    private bool _IsGlowEnabled;

    public bool IsGlowEnabled
    {
        get { return _IsGlowEnabled; }
        set
        {
            // Setting the same value again returns here, so a running pulse is not restarted from
            // full alpha.
            if (_IsGlowEnabled == value)
            {
                return;
            }

            _IsGlowEnabled = value;
            SetGlow(value);
        }
    }

    private void SetGlow(bool isEnabled)
    {
        iTween.StopByName(gameObject, "FluorescentGlow");

        if (_GlowSprite == null)
        {
            return;
        }

        _GlowSprite.enabled = isEnabled;

        if (isEnabled)
        {
            _GlowSprite.alpha = 1f;
            // Alpha runs from 1 down to _MinAlpha over _PulseTime and back again, so with the
            // defaults one full flicker takes 1.6 seconds.
            iTween.ValueTo(gameObject, iTween.Hash(
                "name", "FluorescentGlow",
                "from", 1f,
                "to", _MinAlpha,
                "time", _PulseTime,
                "looptype", iTween.LoopType.pingPong,
                "easetype", iTween.EaseType.easeInOutQuad,
                "onupdate", "GlowUpdate"));
        }
    }

    private void GlowUpdate(float alpha)
    {
        _GlowSprite.alpha = alpha;
    }
}
