using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a tk2d or NGUI sprite back and forth between minOpacity and maxOpacity indefinitely,
/// starting after a delay.
/// </summary>
public class SpriteFadeController : MonoBehaviour
{
    public enum SpriteType
    {
        NGUI = 0,
        TK2D
    }

    [SerializeField]
    private SpriteType spriteType = SpriteType.TK2D;

    /// <summary>
    /// The minimum alpha's opacity of the sprite
    /// </summary>
    [SerializeField]
    private float minOpacity;

    /// <summary>
    /// The maximum alpha's opacity of the sprite
    /// </summary>
    [SerializeField]
    private float maxOpacity = 1;

    /// <summary>
    /// The time for the animation to finish 
    /// </summary>
    [SerializeField]
    private float timeToFade = 1;

    /// <summary>
    /// The delay before the sprite starts fading at the start of the scene
    /// </summary>
    [SerializeField]
    private float initialDelay;

    /// <summary>
    /// Upper bound of a random initial delay; used instead of initialDelay when greater than zero
    /// </summary>
    [SerializeField]
    private float randomInitialDelayMax;
 
    /// <summary>
    /// The type of ease for the fade in/out effect
    /// </summary>
    [SerializeField]
    private iTween.EaseType easeType = iTween.EaseType.linear;

    /// <summary>
    /// Does the sprite fade out first or fade in
    /// </summary>
    [SerializeField]
    private bool startWithFadeIn;

    /// <summary>
    /// TK2dSprite that this behaviour controls
    /// </summary>
    private tk2dSprite spriteTK2D;

    /// <summary>
    /// Sprite that this behaviour controls
    /// </summary>
    private UISprite spriteNGUI;

    void Start()
    {
        // Fading starts only after at least one yield, so the sprite lookups below finish before
        // UpdateAlpha first runs.
        StartCoroutine(StartFading());

        if (spriteType == SpriteType.TK2D)
        {
            spriteTK2D = this.GetComponent<tk2dSprite>();
            if (spriteTK2D == null)
            {
                Debug.LogError("could not find the sprite on Sprite Fade Controller - perhaps incorrect Sprite Type is set.");
            }
        }
        else if (spriteType == SpriteType.NGUI)
        {
            spriteNGUI = this.GetComponent<UISprite>();
            if (spriteNGUI == null)
            {
                Debug.LogError("could not find the sprite on Sprite Fade Controller - perhaps incorrect Sprite Type is set.");
            }
        }

    }

    IEnumerator StartFading()
    {
        if (randomInitialDelayMax > 0)
        {
            // Overwrites initialDelay, so the configured delay is ignored whenever a random
            // maximum is set.
            initialDelay = Random.Range(0, randomInitialDelayMax);
        }

        yield return new WaitForSeconds(initialDelay);

        if (startWithFadeIn)
        {
            FadeIn();
        }
        else
        {
            FadeOut();
        }
    }

    void FadeIn()
    {
        // Each tween's oncomplete starts the opposite one, which forms an endless ping-pong;
        // iTween calls these methods by name through messages.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", minOpacity,
            "to", maxOpacity,
            "time", timeToFade,
            "easetype", easeType,
            "oncomplete", "FadeOut",
            "onupdate", "UpdateAlpha"));
    }

    void FadeOut()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", maxOpacity,
            "to", minOpacity,
            "time", timeToFade,
            "easetype", easeType,
            "oncomplete", "FadeIn",
            "onupdate", "UpdateAlpha"));
    }

    void UpdateAlpha(float alpha)
    {
        // The sprite reference for the chosen type must exist; a mismatched SpriteType leaves it
        // null and this call throws.
        if (spriteType == SpriteType.TK2D)
        {
            spriteTK2D.SetAlpha(alpha);
        }
        else if (spriteType == SpriteType.NGUI)
        {
            // Only alpha is replaced; the existing RGB values are kept.
            spriteNGUI.color = new Color(spriteNGUI.color.r, spriteNGUI.color.g, spriteNGUI.color.b, alpha);
        }
    }

    void Update()
    {

    }
}
