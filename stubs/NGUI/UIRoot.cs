// Stand-in for NGUI's UIRoot (holds the manual height of the UI) and UIAnchor (holds its relative offset).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight { get; set; } = 720;
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset { get; set; }
}
