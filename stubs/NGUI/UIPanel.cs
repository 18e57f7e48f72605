// Stand-in for NGUI's UIPanel (alpha and the height of its area, the screen's) and UIDrawCall (holds its dynamic material).
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    // The screen's height: the panel does not clip.
    public float height { get { return Screen.height; } }
}

public class UIDrawCall : MonoBehaviour
{
    public Material dynamicMaterial { get; set; }
}
