// Stand-in for NGUI's UIPanel (alpha and the height of its area) and UIDrawCall (holds its dynamic material).
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    // Height of the clipped area; 0 means no clipping.
    public float clipHeight;

    // The clipped height, or the screen's height for a panel that does not clip.
    public float height { get { return clipHeight > 0f ? clipHeight : Screen.height; } }
}

public class UIDrawCall : MonoBehaviour
{
    public Material dynamicMaterial { get; set; }
}
