// Stand-in for NGUI's UIBasicSprite, UISprite and UITexture: sprite widgets holding a sprite name and fill amount.
public class UIBasicSprite : UIWidget
{
    private float mFillAmount = 1f;

    // 0..1, the part of the sprite shown (radial or bar fill).
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
}
