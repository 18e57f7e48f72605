// Stand-in for 2D Toolkit's tk2dSpriteFromTexture and tk2dSpriteCollectionSize: ForceBuild makes the object's
// sprite (adding a tk2dSprite if it has none) show the texture, and works out the sprite's size in world units
// from the texture's pixels and the collection's pixels per meter.
using UnityEngine;

public class tk2dSpriteCollectionSize
{
    public float pixelsPerMeter = 100f;
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;
    public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();

    // The built sprite's width and height in world units.
    public Vector2 BuiltSize { get; private set; }

    public void ForceBuild()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite == null)
        {
            sprite = gameObject.AddComponent<tk2dSprite>();
        }
        if (texture == null)
        {
            sprite.SetSprite(null);
            BuiltSize = Vector2.zero;
            return;
        }
        sprite.SetSprite(texture.name);
        float ppm = spriteCollectionSize.pixelsPerMeter;
        BuiltSize = ppm > 0f ? new Vector2(texture.width / ppm, texture.height / ppm) : Vector2.zero;
    }
}
