/*
 * Applies a PlayerColors palette to one player's visuals: the body and heart sprite tints, the
 * particle start colours, and the optional taunt and heart-crack components. SetColor stores the
 * palette, and HeartColor, BodyColor and the particle setup read that stored value, so they need a
 * SetColor call first.
 */
using UnityEngine;

public class PlayerColorController : MonoBehaviour {
    [SerializeField]
    tk2dSprite[] _BodySprites;
    [SerializeField]
    tk2dSprite[] _HeartSprites;
    [SerializeField]
    TauntController _TauntController;
    [SerializeField]
    HeartCrack _HeartCrack;
    [SerializeField]
    ParticleSystem[] _ParticleSystems;

    PlayerColors currentPlayerColors;
    public tk2dSprite[] BodySprites { get { return _BodySprites; } }
    public tk2dSprite[] HeartSprites { get { return _HeartSprites; } }

    public Color HeartColor {
        get { return currentPlayerColors.heartColor; }
    }

    public Color BodyColor {
        get { return currentPlayerColors.bodyColor; }
    }

    public PlayerColors CurrentPlayerColors {
        get { return currentPlayerColors; }
    }

    public void SetColor(PlayerColors targetColor) {
        // Stored before SetupParticleSystems because that method reads the field, not the
        // argument.
        currentPlayerColors = targetColor;

        SetSpriteColors(_BodySprites, targetColor.bodyColor);
        SetSpriteColors(_HeartSprites, targetColor.heartColor);
        SetupParticleSystems();
                
        if (_TauntController != null)
            _TauntController.SetColor(targetColor.bodyColor);

        if (_HeartCrack != null)
            _HeartCrack.SetHeartColor(targetColor.heartColor);
    }

    void SetupParticleSystems() {
        // Alpha is forced to 1 so a translucent body colour still gives opaque particles.
        Color opaqueBodyColor = new Color(currentPlayerColors.bodyColor.r, currentPlayerColors.bodyColor.g, currentPlayerColors.bodyColor.b, 1);
        HSLColor particleHSL = new HSLColor(opaqueBodyColor);

        // Only light colours are darkened: a lightness of 0.8 becomes 0.65, while 0.5 or less is
        // kept as it is.
        if (particleHSL.l > .5f) {
            particleHSL.l = particleHSL.l - .15f;
        }

        foreach (ParticleSystem ps in _ParticleSystems) {
            SetParticleSystemStartColor(ps, particleHSL.ToRGBA());
        }
    }

    void SetParticleSystemStartColor(ParticleSystem particles, Color targetColor) {
        // Null entries in the particle array are skipped.
        if (particles != null) {
            particles.startColor = targetColor;
        }
    }

    void SetSpriteColors(tk2dBaseSprite[] sprites, Color targetColor) {
        // A null array is ignored, which leaves the sprites untouched.
        if (sprites == null)
            return;

        foreach (tk2dBaseSprite sprite in sprites) {
            sprite.color = targetColor;
        }
    }

    /// <summary>
    /// Toggles only the hearts' GameObjects, and the tints stay as they were.
    /// </summary>
    public void DisableAllHearts() {
        foreach (tk2dSprite heart in _HeartSprites) {
            heart.gameObject.SetActive(false);
        }
    }

    public void EnableAllHearts() {
        foreach (tk2dSprite heart in _HeartSprites) {
            heart.gameObject.SetActive(true);
        }
    }
}
