// Stand-in for NGUI's UIWidget: holds colour (alpha is its a), size, pivot and material; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { Left, Center, Right }

    private Color mColor = Color.white;
    private int mWidth = 100;
    private int mHeight = 100;
    private Material mMaterial;

    public Color color { get { return mColor; } set { mColor = value; } }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { SetDimensions(value, mHeight); }
    }

    public int height
    {
        get { return mHeight; }
        set { SetDimensions(mWidth, value); }
    }

    public Pivot pivot { get; set; } = Pivot.Center;

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public virtual Material material { get { return mMaterial; } set { mMaterial = value; } }

    // The draw call that renders this widget; none exists, since nothing is drawn.
    public UIDrawCall drawCall { get; internal set; }

    public void SetDimensions(int w, int h)
    {
        mWidth = w < 0 ? 0 : w;
        mHeight = h < 0 ? 0 : h;
    }

    // Snaps the widget to whole pixels: position rounded, scale back to one (keeping its sign).
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), pos.z);
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(scale.x < 0f ? -1f : 1f, scale.y < 0f ? -1f : 1f, 1f);
    }
}
