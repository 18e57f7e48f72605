/*
 * Component on each background that BackgroundManager switches on and off; it carries that
 * background's bounds and grid tint.
 */
using UnityEngine;

public class BackgroundInfo : MonoBehaviour
{
    public RectangularBounds bounds;
    public Color gridTintColor = Color.white;
}
