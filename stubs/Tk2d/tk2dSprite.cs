// Stand-in for 2D Toolkit's tk2dBaseSprite and tk2dSprite: a sprite holding the name of the sprite it shows
// (SetSprite), its colour and its scale; nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    [SerializeField] private string _SpriteName;
    [SerializeField] private Color _Color = Color.white;
    [SerializeField] private Vector3 _Scale = Vector3.one;

    public Color color { get { return _Color; } set { _Color = value; } }

    public Vector3 scale { get { return _Scale; } set { _Scale = value; } }

    public void SetSprite(string spriteName)
    {
        _SpriteName = spriteName;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}
