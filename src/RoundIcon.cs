/*
 * Swaps a UISprite between a round-won sprite and the sprite it started with, tints it, and shows
 * or hides its object; the component is looked up lazily, so SetColor also works before Start.
 */
using UnityEngine;

public class RoundIcon : MonoBehaviour 
{
    UISprite _SpriteComponent;
    string _RoundWonSprite = "gui_statusBar_rounds_won";
    string _OriginalSprite = "gui_statusBar_rounds";

    private void Start()
    {
        FindSprite();
    }

    void FindSprite()
    {
        //Cache the sprite component
        if(_SpriteComponent == null)
        {
            _SpriteComponent = this.GetComponent<UISprite>();
            // Replaces the default with whatever sprite the component shows at first lookup, which
            // SetToOriginal later restores.
            _OriginalSprite = _SpriteComponent.spriteName;
        }
    }

    void SetSprite(string spriteName)
    {
        // Until the component is cached, both sprite setters do nothing.
        if(_SpriteComponent != null)
        {
            _SpriteComponent.spriteName = spriteName;
            _SpriteComponent.MakePixelPerfect();
        }
    }

    public void SetToRoundWon()
    {
        SetSprite(_RoundWonSprite);
    }

    public void SetToOriginal()
    {
        SetSprite(_OriginalSprite);
    }

    public void SetColor(Color colorToSet)
    {
        // Looks up the component first, since SetColor may be called before Start.
        FindSprite();
        _SpriteComponent.color = colorToSet;
    }

    /// <summary>
    /// Show the icon
    /// </summary>
    public void Show()
    {
        //Enable the game object
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hide the icon
    /// </summary>
    public void Hide()
    {
        //Disable the game object
        this.gameObject.SetActive(false);
    }
}
