using UnityEngine;

public static class Tk2dSpriteExtensions
{
    /// <summary>
    /// Changes only the alpha of the sprite's colour.
    /// </summary>
    public static void SetAlpha(this tk2dBaseSprite sprite, float alpha)
    {
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }
}
