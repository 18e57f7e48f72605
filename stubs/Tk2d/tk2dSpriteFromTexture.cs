// Stand-in for 2D Toolkit's tk2dSpriteFromTexture and tk2dSpriteCollectionSize (holds the pixels per meter):
// ForceBuild makes the object's sprite (adding a tk2dSprite if it has none) show the texture.
using UnityEngine;

public class tk2dSpriteCollectionSize
{
    public float pixelsPerMeter = 100f;
}

public class tk2dSpriteFromTexture : MonoBehaviour
{
    public Texture texture;
    public tk2dSpriteCollectionSize spriteCollectionSize = new tk2dSpriteCollectionSize();

    public void ForceBuild()
    {
        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite == null)
        {
            sprite = gameObject.AddComponent<tk2dSprite>();
        }
        sprite.SetSprite(texture != null ? texture.name : null);
    }
}
