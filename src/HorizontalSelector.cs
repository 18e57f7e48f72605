/*
 * Base component for left/right pickers that owns the two arrow widgets. Highlight messages set
 * both arrows to full opacity, and unhighlight messages dim them to 0.2. A key or direction
 * briefly tints one arrow, and a coroutine returns both to white after 0.15 seconds. Arrow sprites
 * are looked up lazily in the arrow objects' children and cached.
 */
using System.Collections;
using UnityEngine;

public class HorizontalSelector : MonoBehaviour
{
    [SerializeField]
    protected GameObject _LeftArrow;
    [SerializeField]
    protected GameObject _RightArrow;

    UISprite _LeftArrowSprite;
    UISprite _RightArrowSprite;

    UISprite LeftArrowSprite
    {
        get
        {
            // Caches the first UISprite found; if there is none, the lookup repeats on each access
            // and returns null.
            return _LeftArrowSprite ?? (_LeftArrowSprite = _LeftArrow.GetComponentInChildren<UISprite>());
        }
    }

    UISprite RightArrowSprite
    {
        get
        {
            return _RightArrowSprite ?? (_RightArrowSprite = _RightArrow.GetComponentInChildren<UISprite>());
        }
    }

    protected void SetArrowStates(bool isEnabled)
    {
        SetArrowState(RightArrowSprite, isEnabled);
        SetArrowState(LeftArrowSprite, isEnabled);
    }

    protected void SetArrowState(UISprite arrow, bool arrowState)
    {
        if (arrow != null)
        {
            arrow.alpha = GetArrowAlpha(arrowState);
        }
    }

    float GetArrowAlpha(bool state)
    {
        return state ? 1 : 0.2f;
    }

    protected void SetArrowHighlightState(PlayerSettingsItemDirection direction, Color targetColor)
    {
        switch (direction)
        {
            case PlayerSettingsItemDirection.Left:
                HighlightArrow(LeftArrowSprite, targetColor);
                break;
            case PlayerSettingsItemDirection.Right:
                HighlightArrow(RightArrowSprite, targetColor);
                break;
        }
    }

    protected void SetArrowHighlightState(KeyCode direction, Color targetColor)
    {
        PlayerSettingsItemDirection dir;

        switch (direction)
        {
            case KeyCode.LeftArrow:
                dir = PlayerSettingsItemDirection.Left;
                break;
            case KeyCode.RightArrow:
                dir = PlayerSettingsItemDirection.Right;
                break;
            default:
                // Keys other than the arrows map to None, which tints neither arrow.
                dir = PlayerSettingsItemDirection.None;
                break;
        }

        SetArrowHighlightState(dir, targetColor);
    }

    void HighlightArrow(UIWidget arrow, Color targetColor)
    {
        // White is swapped for 0.6 grey so the tint still differs from the white that the
        // coroutine restores.
        if (targetColor == Color.white)
        {
            targetColor = new Color(0.6f, 0.6f, 0.6f);
        }

        // A hidden item (a slot joining with its colour stage not shown) does not flash.
        if (arrow != null && gameObject.activeInHierarchy)
        {
            arrow.color = targetColor;

            StartCoroutine(WaitToResetArrowColor());
        }
    }

    IEnumerator WaitToResetArrowColor()
    {
        yield return new WaitForSeconds(0.15f);

        // Both arrows are reset, whichever one was tinted.
        LeftArrowSprite.color = Color.white;
        RightArrowSprite.color = Color.white;
    }

    protected virtual void OnHighlight()
    {
        SetArrowStates(true);
    }

    void OnUnhighlight()
    {
        SetArrowStates(false);
    }
}
