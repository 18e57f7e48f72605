/*
 * Debug-build overlay that draws one tinted test texture per configured safe area, centred on
 * screen. It is toggled by a controller button press checked every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleSafeArea : MonoBehaviour
{
    [SerializeField]
    private Texture safeZoneTestImage;

    [SerializeField]
    private List<SafeAreaInfo> safeAreaInfo;

    private bool showTitleSafe = false;

    void Update()
    {
        if (Debug.isDebugBuild)
        {
            bool titleSafeTogglePressed = PlayerControlManager.CheckButtonPress(playerControl => playerControl.CheckAIRemove(), false);
            if (titleSafeTogglePressed)
            {
                showTitleSafe = !showTitleSafe;
            }
        }
    }

    void OnGUI()
    {
        if (showTitleSafe && Debug.isDebugBuild)
        {
            foreach(SafeAreaInfo info in safeAreaInfo)
            {
                float heightMultiplier = info.PercentVertical;
                float widthMultiplier = info.PercentHorizontal;

                // Centres the rect: a fraction of 0.9 leaves 0.05 of the screen on each side, so
                // on a 1920-pixel width the rect starts at x 96 and is 1728 wide.
                float yOffset = (1.0f - heightMultiplier) * 0.5f;
                float xOffset = (1.0f - widthMultiplier) * 0.5f;

                Rect rect = new Rect(
                Screen.width * xOffset,
                Screen.height * yOffset,
                Screen.width * widthMultiplier,
                Screen.height * heightMultiplier);

                Color originalColor = GUI.color;
                GUI.color = info.SafeAreaColor;
                GUI.DrawTexture(rect, safeZoneTestImage);
                // Restores GUI.color so the tint does not carry over into later OnGUI drawing.
                GUI.color = originalColor;
            }
        }
    }
}

[System.Serializable]
public class SafeAreaInfo
{
    [Range(0, 1)]
    public float PercentHorizontal;
    [Range(0, 1)]
    public float PercentVertical;
    public Color SafeAreaColor;
}
